/*
 * Lays out a reward popup for subclasses, which supply the text, the button title, the button's
 * handler and the reward pairs. ContentPane stacks the text, a light area with one column per
 * pair, and the button. The popup is 520 wide, as tall as its content and titled as a reward.
 */
using System.Collections.Generic;
using System.Linq;
using state;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.reward
{
    /// <summary>
    /// A reward to take: its text, the items (type id, amount) and the button that takes it.
    /// </summary>
    public abstract class SimpleRewardWindow : SimplePopupBase
    {
        protected SimpleRewardWindow() : base(true, true)
        {
        }

        protected abstract L Text();

        protected abstract L BtnTitle();

        protected abstract void FarmHandler();

        /// <summary>
        /// Each pair's First is looked up with GameState.OfTypeId for its tooltip frame, and Second
        /// is cast to L as the amount shown under it. An empty list leaves the light area with an
        /// empty row.
        /// </summary>
        protected abstract List<Pair<int, int>> Rewards();

        protected override IObj ContentPane()
        {
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Txt.NormalMultilineCenter(Text(), U.Parent, U.Default),
                Area.Light()[
                    X.HDiv(null, null, 0, 0, 0, 0, 20)[
                        Rewards().Select(r => X.VDiv()[
                            Frame.SmallWithTooltip(GameState.OfTypeId(r.First)),
                            Txt.Accent((L) r.Second)
                        ]).ToArray()
                    ]
                ],
                Btn.AlwaysGreen(BtnTitle(), FarmHandler)
            ];
        }

        protected override L Title() => L.Wnd.Title.Reward;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}
