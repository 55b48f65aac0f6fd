using system.localization;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.basic
{
    /// <summary>
    /// A framed popup of the given size, title and content, closed by its button or a tap beside it.
    /// </summary>
    public class SimplePopup : SimplePopupBase
    {
        private readonly U _width;
        private readonly U _height;
        private readonly L _title;
        private readonly IObj _content;
        private readonly double _y;

        public SimplePopup(U width, U height, L title, IObj content, double y = 0) : base(true, false)
        {
            _width = width;
            _height = height;
            _title = title;
            _content = content;
            _y = y;
        }

        protected override IObj ContentPane() => _content;

        protected override L Title() => _title;

        protected override U Width() => _width;

        protected override U Height() => _height;

        protected override double Y() => _y;
    }
}
