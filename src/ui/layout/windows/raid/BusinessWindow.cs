/*
 * Builds a fixed-size window for one raid business item. The top row shows an NPC portrait beside
 * the item's description. The rows below show an income area and an upgrade area side by side.
 * Every label, visibility flag and action is read from the stored item, so the window keeps no
 * state of its own. The Collect, Upgrade and info buttons hand control back to the item's Farm,
 * Upgrade and WhereToFind members.
 */
using library.root;
using state;
using state.assetkey;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.raid {
    public class BusinessWindow : UntabbedWindow {
        /// <summary>
        /// The only state the window holds. Every bound value in WindowContent is taken from this
        /// item, so its properties drive what is shown.
        /// </summary>
        readonly state.raid.BusinessItem _item;

        /// <summary>
        /// Only stores the item. The layout is not built here but in WindowContent.
        /// </summary>
        public BusinessWindow(state.raid.BusinessItem item) {
            _item = item;
        }

        /// <summary>
        /// Same width as the raid team window. The two 252-wide areas, the 12 gap between them and
        /// the 12 padding on each side fit inside it.
        /// </summary>
        protected override int Width() {
            return 552;
        }

        protected override int Height() {
            return 572;
        }

        /// <summary>
        /// Keyed by the item's Id, so each business gets its own title.
        /// </summary>
        protected override L Title() {
            return L.Wnd.Title.Business(_item.Id);
        }

        protected override IObj WindowContent() {
            // The bubble's text is cut off with an ellipsis, and tapping the bubble opens the full
            // description as a tooltip. In the income area, the level label reads Max when Level
            // equals MaxLevel; otherwise it shows the level number. The upgrade area always shows
            // Level + 1, so level 3 reads 4. The timer block shows while CanFarm is false and the
            // Ready label while it is true. Both are 60 high, so swapping them does not shift the
            // layout. The cost row repeats once per NextLevelCost entry, each with a tiny icon and
            // its amount.
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 8, Anchor.MiddleTop, 1, 1, 1)[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 0, null, 1)[
                    X.Img("ui.frame.metal")[
                        X.Img("coregame.npc1")
                    ],
                    X.ImgSliced("ui.area.bubble", U.Parent, U.Parent, 24, 12)[
                        X.BtnSliced("ui.shade.white00", () => MWindow.Tooltip(L.Wnd.Business.Description(_item.Id)), U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 1)[
                            Txt.NormalMultilineEllipsis(L.Wnd.Business.Description(_item.Id), U.Parent, U.Parent)
                        ]
                    ]
                ],
                X.HDiv(U.Parent, U.Content, 0, 0, 0, 0, 12)[
                    X.VDiv(_item.ShowFarmArea, U.Parent, U.Content, 0, 0, 0, 0, 12, null, 1, 1, 1)[
                        X.HDiv(null, null, 0, 0, 0, 0, 4)[
                            Txt.Accent(L.Wnd.Business.Income),
                            X.Img("ui.marker.star"),
                            Txt.Accent(_item.Level.Map(lvl => lvl == _item.MaxLevel ? L.Wnd.Max : (L) lvl))
                        ],
                        Area.Light(null, 252)[
                            X.VDiv(null, null, 0, 0, 0, 0, 0, null, 1, 1, 1)[
                                Frame.SmallWithTooltip(Pm.Gold),
                                WinBlock.Spacer(2),
                                Txt.Normal(_item.CurLevelIncome.CastToT()),
                                WinBlock.Spacer(6),
                                Btn.GreenOld(L.Btn.Business.Collect, _item.CanFarm, _item.Farm, 210),
                                WinBlock.Spacer(8),
                                X.VDiv(_item.CanFarm.Not(), null, 60, 0, 0, 0, 0, 4, null, 1, 1, 1)[
                                    Txt.Accent(L.Wnd.Business.In),
                                    X.HDiv(null, 28, 0, 0, 0, 0, 12)[
                                        X.Img("ui.timer"),
                                        Txt.LargeTimer(_item.TimeToNext.Map(v => L.Fixed(TimeFormat.Format(v))))
                                    ]
                                ],
                                X.Div(_item.CanFarm, null, 60, 0, 0, 0, 0, null, 1, 1, 1)[
                                    Txt.Accent(L.Wnd.Business.Ready)
                                ]
                            ]
                        ]
                    ],
                    X.VDiv(_item.ShowUpgradeArea, U.Parent, U.Content, 0, 0, 0, 0, 12, null, 1, 1, 1)[
                        X.HDiv(null, null, 0, 0, 0, 0, 4)[
                            Txt.Accent(L.Wnd.Business.Income),
                            X.Img("ui.marker.star"),
                            Txt.Accent(_item.Level.Map(lvl => (L) (lvl + 1)))
                        ],
                        Area.Light(null, 252)[
                            X.VDiv(null, null, 0, 0, 0, 0, 0, null, 1, 1, 1)[
                                Frame.SmallWithTooltip(Pm.Gold),
                                WinBlock.Spacer(2),
                                Txt.Normal(_item.NextLevelIncome.CastToT()),
                                WinBlock.Spacer(6),
                                Btn.WithInfo(L.Btn.Business.Upgrade, _item.CanUpgrade.Map(v => v ? Btn.ButtonState.Negative : Btn.ButtonState.Neutral), _item.Upgrade, _item.WhereToFind, 210),
                                WinBlock.Spacer(8),
                                Txt.Accent(L.Wnd.Business.Required),
                                WinBlock.Spacer(4),
                                X.HDiv(null, 28, 0, 0, 0, 0, 12)[
                                    _item.NextLevelCost.Repeat(c => X.HDiv(null, null, 0, 0, 0, 0, 4)[
                                        X.Img(GameState.OfTypeId(c.TypeId).AssetKey(AssetSize.Tiny)),
                                        Txt.Accent((L) c.Amount)
                                    ])
                                ]
                            ]
                        ]
                    ]
                ]
            ];
        }
    }
}
