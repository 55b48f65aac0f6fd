/*
 * Popup showing the crafted item's framed icon with tooltip, its name and the amount made, plus
 * the broken count when it is above zero; the okay button pops it.
 */
using state.items;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.forge
{
    /// <summary>
    /// The forge made items: which and how many, and how many copies broke on the way.
    /// </summary>
    public class CraftOkWindow : SimplePopupBase
    {
        private readonly SHeroItem _item;
        private readonly int _amount;
        private readonly int _broken;

        /// <summary>
        /// The constructor only stores the values, and the content is built from them as given.
        /// </summary>
        public CraftOkWindow(SHeroItem item, int amount, int broken) : base(true, false)
        {
            _item = item;
            _amount = amount;
            _broken = broken;
        }

        protected override IObj ContentPane()
        {
            // The broken row becomes null when _broken is 0, so nothing is drawn for it. For
            // example, 3 made with 0 broken shows only the item row and the button.
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Area.Light()[
                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        Frame.SmallWithTooltip(_item),
                        Txt.AccentMultiline(_item.Name(), U.Parent, U.Parent),
                        Txt.Accent((L) _amount)
                    ]
                ],
                _broken > 0 ? X.HDiv(null, null, 0, 0, 0, 0, 8)[Txt.Accent(L.Wnd.Equip.Broken), Txt.Accent((L) _broken)] : null,
                Btn.AlwaysGreen(L.Btn.Equip.Okay, MWindow.Pop, 160)
            ];
        }

        protected override L Title() => L.Wnd.Title.Ahoy.Forge.Success;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}
