/*
 * Popup built from a single count of broken copies, shown under the failure text; its one button
 * closes it.
 */
using system.localization;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.forge
{
    /// <summary>
    /// Every pair broke: nothing was made.
    /// </summary>
    public class CraftFailWindow : SimplePopupBase
    {
        private readonly int _broken;

        /// <summary>
        /// The broken count is always shown, even when it is zero; the success popup hides its row
        /// in that case.
        /// </summary>
        public CraftFailWindow(int broken) : base(true, false)
        {
            _broken = broken;
        }

        protected override IObj ContentPane()
        {
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Txt.NormalMultilineCenter(L.Wnd.Equip.Failure, U.Parent, U.Default),
                X.HDiv(null, null, 0, 0, 0, 0, 8)[Txt.Accent(L.Wnd.Equip.Broken), Txt.Accent((L) _broken)],
                Btn.AlwaysGreen(L.Btn.Equip.Okay, MWindow.Pop, 160)
            ];
        }

        protected override L Title() => L.Wnd.Title.Ahoy.Forge.Failure;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}
