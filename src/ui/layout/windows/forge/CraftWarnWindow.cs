/*
 * Warning popup that lists, by type id, the heroes holding the item; each id is looked up through
 * GameState and its art is drawn in a metal frame. Continue closes the popup and then runs the
 * forge's resource check with the stored ruby flag, while cancel only closes it.
 */
using System.Collections.Generic;
using System.Linq;
using state;
using state.assetkey;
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
    /// The craft would take the item off these heroes; going on checks the price and crafts.
    /// </summary>
    public class CraftWarnWindow : SimplePopupBase
    {
        /// <summary>
        /// Hero type ids, each resolved through GameState.OfTypeId when the content is built.
        /// </summary>
        private readonly List<int> _heroes;
        private readonly SHeroItem _item;
        /// <summary>
        /// Whether the craft is paid in rubies; the flag is passed on unchanged to ResourceCheck.
        /// </summary>
        private readonly bool _ruby;

        public CraftWarnWindow(List<int> heroes, SHeroItem item, bool ruby) : base(true, false)
        {
            _heroes = heroes;
            _item = item;
            _ruby = ruby;
        }

        protected override IObj ContentPane()
        {
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Txt.NormalMultilineCenter(L.Wnd.Equip.Willbetaken, U.Parent, U.Default),
                Area.Light()[
                    X.HDiv(null, null, 0, 0, 0, 0, 12)[
                        Frame.SmallWithTooltip(_item),
                        X.HDiv(null, null, 0, 0, 0, 0, 8)[
                            _heroes.Select(id => X.Img("ui.frame.metal")[X.Img(GameState.OfTypeId(id).AssetKey(AssetSize.Normal))]).ToArray()
                        ]
                    ]
                ],
                X.HDiv(null, null, 0, 0, 0, 0, 12)[
                    Btn.AlwaysGreen(L.Btn.Equip.Continue, () =>
                    {
                        // The popup is popped first, so this warning is off the window stack when
                        // ResourceCheck runs.
                        MWindow.Pop();
                        GameState.Forge.ResourceCheck(_ruby);
                    }, 200),
                    Btn.AlwaysBlue(L.Btn.Equip.Cancel, MWindow.Pop, 200)
                ]
            ];
        }

        protected override L Title() => L.Wnd.Title.Warning;

        protected override U Width() => 560;

        protected override U Height() => U.Content;
    }
}
