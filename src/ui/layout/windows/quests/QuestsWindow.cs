/*
 * Builds three tabs, each with its ready marker: daily quests, main quests and daily bonus. Each
 * claim goes through Rpc.SpinnerQuery with a server method name and its JSON arguments. Daily
 * chest, daily quest and bonus replies go to MWindow.Rewards, while a main quest claim pushes the
 * quest-completed window. The layouts bind to props of DailyQuestState, DailyBonusState and the
 * quests, so they change as those change.
 */
using System.Collections.Generic;
using System.Linq;
using state;
using state.assetkey;
using state.daily;
using state.items;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.ahoy;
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
using utils.SimpleJSON;

namespace ui.layout.windows.quests
{
    /// <summary>
    /// Today's quests with their points and chests, the main quests, and the daily bonus. What is
    /// taken here arrives with the server's reply and is shown as a reward.
    /// </summary>
    public class QuestsWindow : TabbedWindow
    {
        /// <summary>
        /// Chest art by chest index; Chest indexes into this array directly for the three chests
        /// built in Daily.
        /// </summary>
        private static readonly string[] ChestKeys = {"ui.quest.chest.green", "ui.quest.chest.blue", "ui.quest.chest.violet"};

        public QuestsWindow() : base(true)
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
            return 1100;
        }

        protected override L Title()
        {
            return L.Wnd.Title.Quests;
        }

        protected override void MakeTabs()
        {
            var markers = GameState.MarkerManager;
            AddTab(L.Tab.Quests.Daily0, Daily, markers.DailyQuestsReadyMarker);
            AddTab(L.Tab.Quests.Main, Main, markers.MainQuestsReadyMarker);
            AddTab(L.Tab.Quests.Daily.Bonus, Bonus, markers.DailyBonusReadyMarker);
        }

        /// <summary>
        /// Shared reward cell: the item's framed icon with tooltip above the amount.
        /// </summary>
        private static IObj Reward(int typeId, int amount)
        {
            return X.VDiv()[
                Frame.SmallWithTooltip(GameState.OfTypeId(typeId)),
                Txt.Accent((L) amount)
            ];
        }

        // ---- daily quests ----

        private static IObj Daily()
        {
            var daily = GameState.DailyQuestState;
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12)[
                Area.Dark()[
                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 24)[
                        X.HDiv(null, null, 0, 0, 0, 0, 6)[X.Img("ui.rating.lightstar"), Txt.Accent(daily.Points.CastToT())],
                        WinBlock.FillSpacer(),
                        Chest(daily, 0, daily.Chest1Glow),
                        Chest(daily, 1, daily.Chest2Glow),
                        Chest(daily, 2, daily.Chest3Glow)
                    ]
                ],
                Area.Light(U.Parent, U.Parent)[
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[daily.Quests.Repeat(DailyQuest)]
                    ]
                ]
            ];
        }

        /// <summary>
        /// A glowing chest opens with a tap; its points stand under it, a check once opened.
        /// </summary>
        private static IObj Chest(DailyQuestState daily, int index, Prop<bool> glow)
        {
            // The chest for this index, or null while the list is shorter. With two chests loaded,
            // index 2 gives null, which shows an empty points text and no check.
            var chest = daily.Chests.Map(c => index < c.Count ? c[index] : null);
            // A glowing chest is a button that sends dailyChestOpen with its index; when not
            // glowing, the same art is drawn as a plain image.
            return X.VDiv(null, null, 0, 0, 0, 0, 4)[
                X.Div()[
                    X.Btn(ChestKeys[index], glow, () => Rpc.SpinnerQuery("dailyChestOpen", new JSONObject {{"index", index}}, MWindow.Rewards)),
                    X.Img(ChestKeys[index], glow.Not()),
                    X.ImgFixed("mission.marker.check", chest.Map(c => c != null && c.Opened), anchor: Anchor.RightTop, zIndex: 2)
                ],
                Txt.Accent(chest.Map(c => c == null ? L.Fixed("") : (L) c.Points))
            ];
        }

        private static IObj DailyQuest(DailyQuestEntry quest)
        {
            // Take appears only in REWARD_READY and the check only in COMPLETED, so in any other
            // state neither shows.
            return Area.Dark()[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 4)[
                        Txt.AccentLeft(L.Wnd.Quest.Task(quest.Id), 280),
                        X.HDiv(null, null, 0, 0, 0, 0, 8)[
                            Txt.Normal(L.Fixed(quest.Progress + "/" + quest.Goal)),
                            X.Img("ui.rating.lightstar"),
                            Txt.Normal((L) quest.Points)
                        ]
                    ],
                    X.HDiv(null, null, 0, 0, 0, 0, 8)[quest.Reward.Select(r => Reward(r.TypeId, r.Amount)).ToArray()],
                    quest.State == SQuest.REWARD_READY
                        ? Btn.AlwaysGreen(L.Btn.Quest.Take, () => Rpc.SpinnerQuery("dailyQuestFarm", new JSONObject {{"id", quest.Id}}, MWindow.Rewards), 140)
                        : null,
                    quest.State == SQuest.COMPLETED ? X.Img("mission.marker.check") : null
                ]
            ];
        }

        // ---- main quests ----

        private static IObj Main()
        {
            // Every SQuest from GameState is listed once when the tab is built; each entry hides
            // itself while it is not available.
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12)[
                Area.Light(U.Parent, U.Parent)[
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                            GameState.ListAll<SQuest>().Select(MainQuest).ToArray()
                        ]
                    ]
                ]
            ];
        }

        /// <summary>
        /// An available quest; a tap on its title opens or closes it (and clears its new mark).
        /// </summary>
        private static IObj MainQuest(SQuest quest)
        {
            // The whole block is shown by Available; the details under the title show while the
            // quest is not Collapsed.
            return X.VDiv(quest.Available, U.Parent, null, 0, 0, 0, 0, 8)[
                X.BtnSliced("ui.area.dark", quest.ToggleCollapsed, U.Parent, U.Content, 12, 12, 12, 12)[
                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        X.Img(quest.AssetKey(AssetSize.Small)),
                        Txt.AccentLeft(quest.Name(), 400),
                        X.Img("ui.marker.new", quest.ShowNewMarker),
                        X.Img("ui.marker.exclaim", quest.ShowReadyMarker)
                    ]
                ],
                X.VDiv(quest.Collapsed.Not(), U.Parent, null, 12, 12, 0, 0, 8)[
                    Txt.NormalMultiline(quest.Description(), U.Parent, U.Default),
                    Txt.Accent(quest.Progress.CastToT()),
                    X.HDiv(null, null, 0, 0, 0, 0, 8)[quest.LibItem.Rewards.Select(r => Reward(r.TypeId, r.Max)).ToArray()],
                    Btn.GreenOld(L.Wnd.Quest.Do.Collect, quest.ShowReadyMarker, () => Farm(quest), 240)
                ]
            ];
        }

        private static void Farm(SQuest quest)
        {
            // The reply data is not read; on success the quest-completed window is pushed with an
            // empty callback.
            Rpc.SpinnerQuery("questFarm", new JSONObject {{"typeId", quest.TypeId}},
                data => MWindow.Push(new AhoyQuestCompleted(quest, () => { })));
        }

        // ---- daily bonus ----

        private static IObj Bonus()
        {
            var bonus = GameState.DailyBonusState;
            // The day text follows the bonus day. The button is enabled by CanFarm and sends
            // dailyBonusFarm with no arguments.
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12, Anchor.MiddleTop)[
                Txt.Accent(bonus.Day.Map(d => L.Wnd.Quest.Day(d))),
                Area.Light()[
                    X.HDiv(null, null, 0, 0, 0, 0, 8)[
                        bonus.Reward.Repeat(r => Reward(r.TypeId, r.Amount))
                    ]
                ],
                Btn.GreenOld(L.Btn.Getbonus, bonus.CanFarm, () => Rpc.SpinnerQuery("dailyBonusFarm", null, MWindow.Rewards), 240)
            ];
        }
    }
}
