using system.localization;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.basic
{
    /// <summary>
    /// A window of the given size in a frame: its title on top, a close button, then its content.
    /// </summary>
    public abstract class UntabbedWindow : Popup
    {
        protected UntabbedWindow() : base(true, false)
        {
        }

        protected abstract int Width();

        protected abstract int Height();

        protected abstract L Title();

        protected abstract IObj WindowContent();

        protected override IObj MakeContent()
        {
            return WindowFrame(Width(), Height(), Title(), WindowContent());
        }

        /// <summary>
        /// The frame every big window is drawn in.
        /// </summary>
        public static IObj WindowFrame(int width, int height, L title, IObj content)
        {
            return X.ImgSliced("ui.frame.popup", width, height, 16, 16, 16, 24)[
                X.VDiv(U.Parent, U.Parent, 0, 0, 0, 0, 12, Anchor.MiddleTop)[
                    Txt.Header(title),
                    content
                ],
                X.BtnFixed("ui.btn.close", MWindow.Pop, 64, 64, Anchor.RightTop, -8, -8)
            ];
        }
    }
}
