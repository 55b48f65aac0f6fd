/*
 * Builds the top header bar for the main, arena and raid screens and for a mission preview. Each
 * screen method picks three resource entries (icon asset, shown value, plus-button action) and
 * passes them to one shared layout builder. That builder places the player-level button first,
 * then one icon-and-bar cell per entry in list order. Gold, gem and arena-coin amounts are shown
 * through static reactive copies that are created on the first screen-method call and shared by
 * every header built after it. Food and token amounts bind to the raw attributes directly.
 */
using System.Collections.Generic;
using System.Linq;
using library.item.libraryItem.missionGoals;
using state;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.managers;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout {

    public static class HeaderUi {
        /// <summary>
        /// Shared by every header built after EnsureInit has run; null until then.
        /// </summary>
        private static AVar<int> _smoothGold;
        private static AVar<int> _smoothGem;
        private static AVar<int> _smoothArenaCoin;

        /// <summary>
        /// The level button sits in a fixed 70-wide slot. Entries follow in list order, each as an
        /// icon plus a light bar holding the value text and a plus button bound to the entry's
        /// handler. An empty list leaves only the level button.
        /// </summary>
        private static IObj BaseHeader(List<HeaderEntry> entries) {
            return X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 10000, null)[
                X.ImgSlicedFixed("ui.marginal.header.back", U.Parent, null, 0, 0, 0, 0, Anchor.MiddleTop, 0, 0, 1, 1, 1)[
                    X.HDiv(U.Parent, null, 20, 20, 0, 0, 14, null, 1, null)[
                        X.Div(70, null, 0, 0, 0, 0, Anchor.RightTop, 1, 1, 1, null)[
                            X.Btn("res.playerlevel.header", ToPlayer)[
                                Txt.HeaderPlayerLvl(Pm.Level.NumValue.CastToT())
                            ]
                        ],
                        X.HDiv(U.Parent, null, 0, 0, 2, 0, 10, null, 1, null)[
                            entries.Select(e => X.Div(U.Parent, null, 32, 0, 0, 0, null, 1, 1, 1, null)[
                                X.ImgFixed(e.assetKey, null, null, 0, 0, 0, 0, Anchor.LeftMiddle, null, 0, 0, 1, 1, 0, 2, null),
                                X.ImgSliced("ui.bar.light", U.Parent, U.Content, 0, 4, 4, 6, null, 1, 1, 1, null)[
                                    X.HDiv(U.Parent, null, 0, 0, 0, 0, 4, null, 1, null)[
                                        Txt.Header(e.value),
                                        X.Btn("ui.btn.plus", e.handler, r: true)
                                    ]
                                ]
                            ]).ToArray()
                        ]
                    ]
                ]
            ];
        }

        /// <summary>
        /// One header cell: the icon asset key, the value shown in the bar and the action run by
        /// the bar's plus button.
        /// </summary>
        private class HeaderEntry {
            public string assetKey;
            public Prop<L> value;
            public UnityEngine.Events.UnityAction handler;

            public HeaderEntry(string assetKey, Prop<L> value, UnityEngine.Events.UnityAction handler) {
                this.assetKey = assetKey;
                this.value = value;
                this.handler = handler;
            }
        }

        /// <summary>
        /// Clears all open windows before opening the RubyLawka window.
        /// </summary>
        private static void BuyGems() {
            MWindow.PopAll();
            MWindow.RubyLawka();
        }

        /// <summary>
        /// The arena-coin plus button shows an info notice with the coin's name rather than opening
        /// a purchase window.
        /// </summary>
        private static void ArenaCoinInfo() {
            MWindow.Notify(state.utils.Pm.ArenaCoin.Name(), L.Wnd.Arenacoin.Info);
        }

        public static IObj Default() {
            // Must run before the entry list is built, because the gold and gem fields stay null
            // until it does.
            EnsureInit();

            return BaseHeader(new List<HeaderEntry> {
                new("res.food.header", Pm.Food.NumValue.CastToT(), () => MWindow.BuyFood(true)),
                new("res.gold.header", _smoothGold.CastToT(), MWindow.Shop),
                new("res.gem.header", _smoothGem.CastToT(), BuyGems)
            });
        }

        public static IObj Arena() {
            EnsureInit();

            return BaseHeader(new List<HeaderEntry> {
                new("res.pvptoken.header", Pm.ArenaToken.NumValue.CastToT(), MWindow.BuyArenaTokens),
                new("res.pvpcoin.header", _smoothArenaCoin.CastToT(), ArenaCoinInfo),
                new("res.gem.header", _smoothGem.CastToT(), BuyGems)
            });
        }

        public static IObj Raid() {
            EnsureInit();

            return BaseHeader(new List<HeaderEntry> {
                new("res.raidtoken.header", Pm.RaidToken.NumValue.CastToT(), MWindow.BuyRaidTokens),
                new("res.gold.header", _smoothGold.CastToT(), MWindow.Shop),
                new("res.gem.header", _smoothGem.CastToT(), BuyGems)
            });
        }

        /// <summary>
        /// Repeats BaseHeader's frame but shows goals instead of resources. Each cell has the goal
        /// banner with a small frame of the goal's asset on it, and a bar with the goal amount,
        /// with no plus button. It reads no smoothed values, so it does not call EnsureInit.
        /// </summary>
        public static IObj MissionPreview(List<MissionGoal> goals) {
            return X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 10000, null)[
                X.ImgSlicedFixed("ui.marginal.header.back", U.Parent, null, 0, 0, 0, 0, Anchor.MiddleTop, 0, 0, 1, 1, 1)[
                    X.HDiv(U.Parent, null, 20, 20, 0, 0, 14, null, 1, null)[
                        X.Div(70, null, 0, 0, 0, 0, Anchor.RightTop, 1, 1, 1, null)[
                            X.Btn("res.playerlevel.header", ToPlayer)[
                                Txt.HeaderPlayerLvl(Pm.Level.NumValue.CastToT())
                            ]
                        ],
                        X.HDiv(U.Parent, null, 0, 0, 2, 0, 10, null, 1, null)[
                            goals.Select(goal => X.Div(U.Parent, null, 32, 0, 0, 0, null, 1, 1, 1, null)[
                                X.ImgFixed(goal.BannerAssetKey, null, null, 0, 0, 12, 0, Anchor.LeftMiddle, Anchor.MiddleTop, 0, 16, 1, 1, 0, 2, null)[
                                    Frame.Small(goal.AssetKey)
                                ],
                                X.ImgSliced("ui.bar.light", U.Parent, 62, 0, 4, 4, 6, null, 1, 1, 1, null)[
                                    X.HDiv(U.Parent, null, 60, 4, 0, 0, 4, Anchor.Middle, 1, null)[
                                        Txt.HeaderMissionGoal((L)goal.Amount)
                                    ]
                                ]
                            ]).ToArray()
                        ]
                    ]
                ]
            ];
        }

        private static void ToPlayer() {
            MWindow.PopAll();
            MWindow.PlayerInfo();
        }

        private static bool _smoothInit = false;

        /// <summary>
        /// The body runs once. The flag is set only after all three values are wired, so later
        /// calls return at once.
        /// </summary>
        private static void EnsureInit() {
            if (!_smoothInit) {

                var goldAttr = Pm.Gold.NumValue;
                // Seeding with the current amount makes the first header show the right number
                // before any change arrives.
                _smoothGold = new AVar<int>(goldAttr.Get());
                _smoothGold.DependOn(goldAttr);
                new utils.Smoother(goldAttr, _smoothGold);

                var gemAttr = Pm.Ruby.NumValue;
                _smoothGem = new AVar<int>(gemAttr.Get());
                _smoothGem.DependOn(gemAttr);
                new utils.Smoother(gemAttr, _smoothGem);

                var arenaCoinAttr = Pm.ArenaCoin.NumValue;
                _smoothArenaCoin = new AVar<int>(arenaCoinAttr.Get());
                _smoothArenaCoin.DependOn(arenaCoinAttr);
                new utils.Smoother(arenaCoinAttr, _smoothArenaCoin);

                _smoothInit = true;
            }
        }
    }

}
