using ui.managers;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.q.lego.@alias
{
    /// <summary>
    /// A window of the window stack (MWindow): MakeContent builds it when it opens, in the middle
    /// of the screen. A backdrop behind it takes the taps that miss it; with shade the backdrop
    /// dims the screen, and unless the window is locked a tap on it closes the window.
    /// </summary>
    public abstract class Popup
    {
        private readonly bool _shade;
        private readonly bool _locked;
        private IObj _node;

        protected Popup(bool shade, bool locked)
        {
            _shade = shade;
            _locked = locked;
        }

        protected abstract IObj MakeContent();

        /// <summary>
        /// Runs when the window leaves the stack.
        /// </summary>
        protected virtual void OnClose()
        {
        }

        /// <summary>
        /// The window's whole tree at the given absolute depth.
        /// </summary>
        public IObj Open(int zIndex)
        {
            return _node = X.DivFixed(U.Parent, U.Parent, Anchor.Middle, zIndex: zIndex)[
                X.BtnSliced(_shade ? "ui.shade.black50" : "ui.shade.white00", _shade && !_locked ? MWindow.Pop : null, U.Parent, U.Parent),
                MakeContent()
            ];
        }

        public void Close()
        {
            OnClose();
            _node.Destroy();
        }
    }
}
