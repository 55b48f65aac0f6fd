/*
 * Builds the arena window as a tabbed popup with a tournament tab and a shop tab. The constructor
 * switches the header to the arena's resources and OnClose switches it back to the default, so
 * these two calls must stay paired. The tournament tab reads GameState.ArenaState and the first
 * PvP cost in the settings. The shop tab draws the arena shop's lots through Lot, and Buy sends
 * one lot's id to the server.
 */
using System.Linq;
using state;
using state.arena;
using state.assetkey;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;
using utils.SimpleJSON;

namespace ui.layout.windows
{
    /// <summary>
    /// The arena: the player's place and points in the tournament, the time it has left, the
    /// last tournament's reward while it waits, the fight (for arena tokens), and the arena shop,
    /// whose lots cost arena coins. The header shows the arena's resources while it is open.
    /// </summary>
    public class ArenaWindow : TabbedWindow
    {
        /// <summary>
        /// True is passed as the shade flag of TabbedWindow; the header change made here is undone
        /// only in OnClose.
        /// </summary>
        public ArenaWindow() : base(true)
        {
            MHeader.Arena();
        }

        protected override double TabWidth()
        {
            return 200;
        }

        protected override int Width()
        {
            return 704;
        }

        protected override int Height()
        {
            return 880;
        }

        protected override L Title()
        {
            return L.Wnd.Title.Arena;
        }

        protected override void OnClose()
        {
            MHeader.Default();
        }

        /// <summary>
        /// The order sets the indexes: the tournament tab is index 0, which TabbedWindow shows
        /// first. It takes RewardMarker as its marker, so its exclaim mark shows while a reward
        /// waits; the shop tab has no marker.
        /// </summary>
        protected override void MakeTabs()
        {
            AddTab(L.Tab.Arena.Rating, Tournament, GameState.ArenaState.RewardMarker);
            AddTab(L.Tab.Arena.Lawka, Shop);
        }

        private static IObj Tournament()
        {
            var arena = GameState.ArenaState;
            // Only the first PvP cost entry is read. Its amount is compared with the token count
            // to make the fight button's condition: with a cost of 1, holding 0 tokens gives false
            // and holding 1 gives true.
            var cost = GameState.LibSettings.PvpArena.PvpCost[0].Amount;
            // The get-bonus button sits in a Div bound to RewardMarker, the same marker the tab
            // uses, and opens ArenaReward with false.
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12, Anchor.MiddleTop)[
                Area.Light()[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        Row(L.Wnd.Arena.Yourplace, arena.Place.CastToT()),
                        Row(L.Wnd.Rating.Score.Arena, arena.Points.CastToT()),
                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            Txt.Accent(L.Wnd.Arena.Refresh.Rating),
                            WinBlock.FillSpacer(),
                            X.Img("ui.timer"),
                            Txt.LargeTimer(arena.TimeToEnd.Map(v => L.Fixed(TimeFormat.Format(v))))
                        ]
                    ]
                ],
                X.Div(arena.RewardMarker)[Btn.AlwaysGreen(L.Btn.Getbonus, () => MWindow.ArenaReward(false), 240)],
                X.HDiv(null, null, 0, 0, 0, 0, 8)[
                    Frame.SmallWithTooltip(Pm.ArenaToken),
                    Txt.Accent(Pm.ArenaToken.NumValue.CastToT())
                ],
                Btn.GreenWithCost(L.Btn.Tobattle, Pm.ArenaToken.NumValue.Map(v => v >= cost), RpcLock.ArenaFight, MWindow.BuyArenaTokens,
                    Pm.ArenaToken, cost, 280)
            ];
        }

        /// <summary>
        /// Puts the label on the left and the value at the right edge, pushed there by the fill
        /// spacer; place and points go through CastToT to become the Prop&lt;L&gt; it takes.
        /// </summary>
        private static IObj Row(L name, Prop<L> value)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[Txt.Accent(name), WinBlock.FillSpacer(), Txt.Accent(value)];
        }

        private static IObj Shop()
        {
            // Lots with a null LibItem are dropped before sorting by LibItem.Order, because both
            // the sort key and Lot read LibItem; Repeat then draws one Lot per entry in that
            // order.
            return X.Div(U.Parent, U.Parent, 12, 12, 12, 12)[
                X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                    X.GridDiv(U.Parent, U.Content, 3, 204, 256, 0, 0, 0, 0, 12, 12, Anchor.LeftMiddle)[
                        GameState.ArenaState.Shop.Map(s => s.Where(i => i.LibItem != null).OrderBy(i => i.LibItem.Order).ToList()).Repeat(Lot)
                    ]
                ]
            ];
        }

        /// <summary>
        /// A lot shows its first reward; its button buys it while some are left.
        /// </summary>
        private static IObj Lot(ArenaShopItem lot)
        {
            // Only the first reward is shown, so every lot needs at least one entry in Rewards.
            var reward = lot.LibItem.Rewards[0];
            // A lot with Amount above zero gets the green button, priced in arena coins, that
            // calls Buy; at zero it gets a dark sold plate that has no action.
            return X.ImgSliced("ui.lawka.frame", 200, U.Content)[
                X.VDiv(null, null, 0, 0, 16, 12, 4)[
                    Frame.Shop(reward.TypeId),
                    X.Img("ui.lawka.ribbon")[Txt.Accent(L.Wnd.Lawka.Amount(reward.Amount))],
                    lot.Amount > 0
                        ? X.BtnSliced("splash.btn.green", () => Buy(lot), 176, null, 0, 0, 0, 4, r: true)[
                            X.HDiv(U.Parent, null, 0, 0, 0, 0, 4)[
                                X.Img(Pm.ArenaCoin.AssetKey(AssetSize.Tiny)),
                                Txt.BtnGreen(lot.LibItem.Cost)
                            ]
                        ]
                        : X.ImgSliced("ui.btn.dark", 176, null, 0, 0, 0, 4)[Txt.BtnDisabled(L.Btn.Arena.Sold)]
                ]
            ];
        }

        private static void Buy(ArenaShopItem lot)
        {
            // Only the lot's id is sent, under arenaShopBuy; no callback is passed here.
            Rpc.SpinnerQuery("arenaShopBuy", new JSONObject {{"id", lot.Id}});
        }
    }
}
