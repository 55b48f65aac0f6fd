using System.Collections.Generic;

namespace ui.q.helpers
{
    /// <summary>
    /// Reuses transforms of destroyed nodes. A transform handed out is reset to the identity.
    /// </summary>
    public static class ObjPool
    {
        private static readonly Stack<Mx> FreeMx = new Stack<Mx>();

        public static Mx GetMx()
        {
            var mx = FreeMx.Count > 0 ? FreeMx.Pop() : new Mx();
            mx.Of(0, 0, 1, 1, 0);
            return mx;
        }

        public static void DisposeMx(Mx mx)
        {
            FreeMx.Push(mx);
        }
    }
}
