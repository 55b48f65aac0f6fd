using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.q.lego.windows
{
    /// <summary>
    /// Gaps between the blocks of a window row or column.
    /// </summary>
    public static class WinBlock
    {
        /// <summary>
        /// A square gap: size units along a row or a column.
        /// </summary>
        public static IObj Spacer(int size)
        {
            return X.Div(size, size);
        }

        /// <summary>
        /// Takes the width a row leaves, pushing what follows to the row's end.
        /// </summary>
        public static IObj FillSpacer()
        {
            return X.Div(U.Parent, 0);
        }
    }
}
