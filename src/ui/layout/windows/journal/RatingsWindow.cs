/*
 * Builds three tabs: two ratings made by Top from an RPC query and a score title, and the journal.
 * Top keeps the period and the rows in local AVars captured by a load closure. A period tap clears
 * the rows, sends the query and fills the rows from the reply, ordered by place. The journal tab
 * lists JournalManager's events in reverse of their stored order, and selecting it clears the
 * journal marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using state;
using system.localization;
using ui.layout.windows.basic;
using ui.layout.windows.clans;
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
using library.root.rootJournal;

namespace ui.layout.windows.journal
{
    /// <summary>
    /// The ratings of the players and of the clans, for this week, the week before or all time, and
    /// the journal of what the player has reached. Showing the journal clears its marker.
    /// </summary>
    public class RatingsWindow : TabbedWindow
    {
        public RatingsWindow() : base(true)
        {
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
            return 960;
        }

        protected override L Title()
        {
            return L.Wnd.Title.Journal;
        }

        protected override void MakeTabs()
        {
            // The user rating queries GetTopUser for might; the lambda adapts it to the shape Top
            // expects, a period plus a reply handler.
            AddTab(L.Tab.Ratings, () => Top((period, handler) => Rpc.GetTopUser("might", period, handler), L.Wnd.Rating.Score.Might));
            AddTab(L.Wnd.Rating.By.Clan, () => Top(Rpc.GetTopClans, L.Wnd.Rating.Score.Clan));
            AddTab(L.Tab.Journal, Journal, GameState.MarkerManager.JournalMarker);
        }

        protected override void SelectTab(int index)
        {
            // Index 2 is the journal tab, the third one added.
            if (index == 2)
            {
                GameState.MarkerManager.JournalMarker.Set(false);
            }
        }

        /// <summary>
        /// A rating: the period buttons over the rows; a tap on a period reads that one.
        /// </summary>
        private static IObj Top(Action<int, Action<JSONNode>> query, L score)
        {
            // Period 0 is this week, 1 is the week before and 2 is all time, matching the Period
            // buttons.
            var period = new AVar<int>(0);
            var rows = new AVar<List<RatingRow>>(new List<RatingRow>());
            Action<int> load = p =>
            {
                period.Set(p);
                // Rows are emptied before the query, so the previous period's rows are not shown
                // while the reply is pending.
                rows.Set(new List<RatingRow>());
                query(p, reply =>
                {
                    var myPlace = reply["data"]["myPlace"].AsInt;
                    // A row is the player's own when its place equals myPlace. Rows are sorted by
                    // place, so replies in order 3, 1, 2 show as 1, 2, 3.
                    rows.Set(reply["data"]["top"].AsArray.Children
                        .Select(n => new RatingRow(n["userId"].AsInt, n["place"].AsInt == myPlace, n["place"].AsInt,
                            CrestUtils.Parse(n["emblem"]), n["name"].Value, n["score"].AsInt, false, n["level"].AsInt))
                        .OrderBy(r => r.Place).ToList());
                });
            };
            // This week is requested right away, while the tab is being built.
            load(0);
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 8)[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 4)[
                    Period(period, load, 0, L.Wnd.Rating.Week),
                    Period(period, load, 1, L.Wnd.Rating.Lastweek),
                    Period(period, load, 2, L.Wnd.Rating.Alltime)
                ],
                X.HDiv(U.Parent, null, 2, 2, 0, 0, 0)[
                    Txt.AccentLeft(L.Wnd.Rating.Position, 158),
                    Txt.AccentLeft(L.Wnd.Rating.Name, 300),
                    Txt.AccentRight(score, 160)
                ],
                X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                    X.VDiv(U.Parent, U.Content)[rows.Repeat(Row)]
                ]
            ];
        }

        private static IObj Period(AVar<int> period, Action<int> load, int index, L title)
        {
            // The green light is on for the button whose index equals the current period.
            return X.Btn("ui.rating.period", () => load(index), padR: 36)[
                Txt.Tab(title),
                X.ImgFixed("ui.rating.greenlight", period.Map(v => v == index), anchor: Anchor.RightMiddle, x: 10)
            ];
        }

        /// <summary>
        /// The player's own row (or clan's) is lit; the others alternate by place.
        /// </summary>
        private static IObj Row(RatingRow row)
        {
            // Me takes precedence over parity: otherwise odd places get the back image and even
            // places the white shade (place 1 back, place 2 shade). A crest of -1 leaves its
            // 42-wide box empty, so names stay aligned.
            return X.ImgSliced(row.Me ? "ui.rating.you" : row.Place % 2 == 1 ? "ui.rating.back" : "ui.shade.white00", U.Parent, U.Content)[
                X.HDiv(632, 32, 0, 0, 0, 0, 0, Anchor.LeftMiddle)[
                    Txt.AccentRight((L) row.Place, 46),
                    WinBlock.Spacer(6),
                    X.Div(42)[row.Crest == -1 ? null : CrestUtils.Tiny(row.Crest)],
                    X.Img("ui.marker.star"),
                    WinBlock.Spacer(4),
                    Txt.AccentLeft((L) row.Level, 52),
                    Txt.AccentLeftEllipsis(L.Fixed(row.Name), 340),
                    Txt.AccentRight((L) row.Score, 118)
                ]
            ];
        }

        private static IObj Journal()
        {
            // Enumerable.Reverse builds a new list for display and leaves the stored events
            // unchanged.
            return X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                X.VDiv(U.Parent, U.Content, 12, 12, 12, 12, 12)[
                    JournalManager.JournalEvents.Map(e => Enumerable.Reverse(e).ToList()).Repeat(Entry)
                ]
            ];
        }

        private static IObj Entry(Pair<string, JournalItem> entry)
        {
            // Title, description and comments are all looked up by journal id. Comment keys start
            // at 1, so the first comment uses 1. entry.First is shown as text beside the title.
            var id = entry.Second.JournalId;
            return Area.Light()[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                    X.Img(entry.Second.IconAssetKey),
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            Txt.Accent(L.Journal.Title(id)),
                            WinBlock.FillSpacer(),
                            Txt.Accent(L.Fixed(entry.First))
                        ],
                        Txt.NormalMultiline(L.Journal.Desc(id), U.Parent, U.Default),
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            entry.Second.Comments.Select((c, i) => X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                                X.Img(c.IconAssetKey),
                                Txt.NormalMultiline(L.Journal.Comment(id, i + 1), U.Parent, U.Default)
                            ]).ToArray()
                        ]
                    ]
                ]
            ];
        }
    }
}
