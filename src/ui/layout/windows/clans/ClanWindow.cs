/*
 * Builds the clan window from GameState.ClanState and Gs.ClanHelp. The constructor calls Load, and
 * WindowContent then binds the layout to their props so the window changes as they change. The
 * not-in-clan notice and the clan panel are gated by InClan and its negation. The daily help limit
 * from library settings is used both in the sent counter and as the cap on the send button.
 */
using System.Collections.Generic;
using state;
using state.clan;
using system.localization;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.clans
{
    /// <summary>
    /// The player's clan: crest, name and members, and the clan's daily help (sent today, food
    /// received, the reward to take); without a clan, a notice. It follows the clan state, which
    /// the pushes change; opening it reads the clan when that is stale.
    /// </summary>
    public class ClanWindow : UntabbedWindow
    {
        public ClanWindow()
        {
            // Load runs at construction, before WindowContent binds to the clan props it fills.
            GameState.ClanState.Load();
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
            return L.Wnd.Title.Clan0;
        }

        protected override IObj WindowContent()
        {
            var clan = GameState.ClanState;
            var help = Gs.ClanHelp;
            // The limit is read once when the content is built, and the sent row and the send
            // button both compare against this captured value.
            var limit = GameState.LibSettings.Alliance.DailyHelp.LimitPerDay;
            // A crest of -1 maps to an empty list, so Repeat draws no crest; any other value
            // becomes a one-item list drawn as a 128x128 crest (e.g. 7 gives one picture). Sent
            // shows as count over limit (e.g. "3/5"), and Send stays enabled only while the count
            // is below the limit, so with a limit of 5 it turns off at 5.
            return X.Div(U.Parent, U.Parent, 12, 12, 12, 12)[
                X.Div(clan.InClan.Not(), U.Parent, U.Parent)[Txt.Accent(L.Wnd.Clan.Notinclan)],
                X.VDiv(clan.InClan, U.Parent, U.Parent, 0, 0, 0, 0, 12, Anchor.MiddleTop)[
                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        X.Div(128, 128)[clan.Crest.Map(c => c == -1 ? new List<long>() : new List<long> {c}).Repeat(CrestUtils.Large)],
                        Txt.Accent(clan.Name.Map(n => L.Fixed(n)))
                    ],
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 4)[clan.Members.Repeat(Member)]
                    ],
                    Area.Light()[
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            Txt.Accent(L.Wnd.Clan.Help0),
                            Row(L.Wnd.Clan.Help.Sent, help.Sent.Map(v => L.Fixed(v + "/" + limit))),
                            Row(L.Wnd.Clan.Help.Received, help.Received.CastToT()),
                            X.HDiv(null, null, 0, 0, 0, 0, 12)[
                                Btn.GreenOld(L.Btn.Clan.Help.Send, help.Sent.Map(v => v < limit), Rpc.SendDailyHelp, 240),
                                Btn.GreenOld(L.Btn.Clan.Help.Get, help.CanFarm, Rpc.FarmDailyHelp, 240)
                            ]
                        ]
                    ]
                ]
            ];
        }

        /// <summary>
        /// The label sits on the left and the value on the right, with a fill spacer pushing them
        /// apart.
        /// </summary>
        private static IObj Row(L name, Prop<L> value)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[Txt.Normal(name), WinBlock.FillSpacer(), Txt.Accent(value)];
        }

        private static IObj Member(ClanMember member)
        {
            // The leader icon sits in a fixed 40x40 box that stays empty for other members, so
            // every row keeps the same columns. The level column is 52 wide, and a long name is
            // cut with an ellipsis.
            return X.HDiv(U.Parent, 40, 12, 12, 0, 0, 8)[
                X.Div(40, 40)[member.Leader ? X.Img("clan.icon.leader") : null],
                X.Img("ui.marker.star"),
                Txt.AccentLeft((L) member.Level, 52),
                Txt.AccentLeftEllipsis(L.Fixed(member.Name))
            ];
        }
    }
}
