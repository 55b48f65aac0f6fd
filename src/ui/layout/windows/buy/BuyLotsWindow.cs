using System.Collections.Generic;
using System.Linq;
using library.root;
using state;
using state.items;
using state.reject;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;
using utils.SimpleJSON;

namespace ui.layout.windows.buy
{
    /// <summary>
    /// Lots of one resource (amount, cost) from the game's settings: the amount held, then a row
    /// per lot with its buy button. Like the shop, only the first cost entry is checked: too few
    /// rubies open NoRubies, too few of anything else shows where to get it.
    /// </summary>
    public abstract class BuyLotsWindow : SimplePopupBase
    {
        protected BuyLotsWindow() : base(true, false)
        {
        }

        protected abstract Item Resource();

        protected abstract List<Pair<int, List<CostItem>>> Lots();

        /// <summary>The server method that buys a lot, given its index as "lot".</summary>
        protected abstract string Method();

        protected abstract L BtnTitle();

        protected override U Width() => 520;

        protected override U Height() => U.Content;

        protected override IObj ContentPane()
        {
            var res = Resource();
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                X.HDiv(null, null, 0, 0, 0, 0, 12)[
                    Frame.SmallWithTooltip(res),
                    Txt.Accent(res.ValueFormatted)
                ],
                Area.Light()[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        Lots().Select((lot, i) => Lot(i, lot.First, lot.Second[0])).ToArray()
                    ]
                ]
            ];
        }

        private IObj Lot(int index, int amount, CostItem cost)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                Frame.Small(Resource()),
                Txt.Accent(L.Wnd.Lawka.Amount(amount)),
                WinBlock.FillSpacer(),
                Btn.GreenWithCost(BtnTitle(), true.Bool(), () => Buy(index, amount, cost), null, GameState.OfTypeId(cost.TypeId), cost.Amount, 240)
            ];
        }

        private void Buy(int index, int amount, CostItem cost)
        {
            var have = GameState.OfTypeId(cost.TypeId);
            if (have.NumValue.Get() < cost.Amount)
            {
                if (cost.TypeId == Pm.Ruby.TypeId)
                {
                    MWindow.NoRubies();
                }
                else
                {
                    MWindow.WhereToGet(new RejectEntry(have, cost.Amount));
                }

                return;
            }

            var typeId = Resource().TypeId;
            Rpc.SpinnerQuery(Method(), new JSONObject {{"lot", index}}, data =>
            {
                MWindow.Pop();
                MWindow.SomethingPurchased(typeId, amount);
            });
        }
    }
}
