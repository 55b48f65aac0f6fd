/*
 * Builds a popup for one PromoState from its library item: its lots, its timer, and a buy button
 * priced by the first cost entry. Buy checks that entry against what the player holds before
 * making any request. The promoBuy request is sent only when enough is held. When the reply
 * arrives, the popup closes and the rewards window opens with the server's data.
 */
using System.Linq;
using state;
using state.promo;
using state.reject;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.SimpleJSON;

namespace ui.layout.windows
{
    /// <summary>
    /// A promo's offer: the lots it sells, the time it has left and its price; bought, it shows
    /// what came. The price is checked as the shop checks it: rubies short open the ruby shop,
    /// anything else short shows where to get it.
    /// </summary>
    public class PromoWindow : SimplePopupBase
    {
        private readonly PromoState _promo;

        public PromoWindow(PromoState promo) : base(true, false)
        {
            _promo = promo;
        }

        protected override IObj ContentPane()
        {
            // Only Cost[0] is shown here and checked in Buy, so the promo needs at least one cost
            // entry.
            var cost = _promo.LibItem.Cost[0];
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Txt.Accent(L.Wnd.Promo.Includes),
                Area.Light()[
                    X.HDiv(null, null, 0, 0, 0, 0, 20)[
                        _promo.LibItem.Lots.Select(r => X.VDiv()[
                            Frame.SmallWithTooltip(GameState.OfTypeId(r.TypeId)),
                            Txt.Accent((L) r.Amount)
                        ]).ToArray()
                    ]
                ],
                X.HDiv(null, null, 0, 0, 0, 0, 8)[
                    Txt.Accent(L.Wnd.Promo.Expires.In),
                    X.Img("ui.timer"),
                    Txt.Accent(_promo.Timer)
                ],
                Btn.GreenWithCost(L.Wnd.Ahoy.Do.Buy, true.Bool(), Buy, null, GameState.OfTypeId(cost.TypeId), cost.Amount, 280)
            ];
        }

        private void Buy()
        {
            var cost = _promo.LibItem.Cost[0];
            var have = GameState.OfTypeId(cost.TypeId);
            // For example, with a cost of 50 and 30 held, the purchase stops here: gems open
            // NoRubies, and any other type opens WhereToGet with the held item and the 50 needed.
            if (have.NumValue.Get() < cost.Amount)
            {
                if (cost.TypeId == PermanentId.IdGem)
                {
                    MWindow.NoRubies();
                    return;
                }

                MWindow.WhereToGet(new RejectEntry(have, cost.Amount));
                return;
            }

            // The request names the promo by its library TypeId. On success, Pop closes this popup
            // before Rewards opens with the returned data.
            Rpc.SpinnerQuery("promoBuy", new JSONObject {{"typeId", _promo.LibItem.TypeId}}, data =>
            {
                MWindow.Pop();
                MWindow.Rewards(data);
            });
        }

        /// <summary>
        /// The title is chosen by the promo's library TypeId.
        /// </summary>
        protected override L Title() => L.Wnd.Title.Promo(_promo.LibItem.TypeId);

        protected override U Width() => 560;

        protected override U Height() => U.Content;
    }
}
