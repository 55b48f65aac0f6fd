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
    /// A popup in a frame: its title on top, a close button unless it is locked, then its content.
    /// </summary>
    public abstract class SimplePopupBase : Popup
    {
        private readonly bool _locked;

        protected SimplePopupBase(bool shade, bool locked) : base(shade, locked)
        {
            _locked = locked;
        }

        protected abstract IObj ContentPane();

        protected abstract L Title();

        protected abstract U Width();

        protected abstract U Height();

        /// <summary>
        /// Where the frame's centre sits below the screen's middle.
        /// </summary>
        protected virtual double Y() => 0;

        protected override IObj MakeContent()
        {
            return X.ImgSlicedFixed("ui.frame.popup", Width(), Height(), 16, 16, 16, 24, Anchor.Middle, 0, Y())[
                X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 12)[
                    Txt.Header(Title()),
                    ContentPane()
                ],
                _locked ? null : X.BtnFixed("ui.btn.close", MWindow.Pop, 64, 64, Anchor.RightTop, -8, -8)
            ];
        }
    }
}
