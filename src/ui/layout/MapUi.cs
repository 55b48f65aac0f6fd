/*
 * Builds the two levels of the mission map as UI trees: a world view with one button per stage,
 * promo events and the arena entry, and a region view for one stage with its missions, refill
 * slots, business and raid boss. Both views read items from GameState and send clicks to MMain and
 * MWindow. A stage click leads into the region view through MMain.RegionMap, and the region's back
 * button returns through MMain.StageMap. Observable values such as SecondsToRefill.Map drive the
 * widgets, while plain calls like IsCompleted() are read once at build time and only change effect
 * when the view is built again.
 */
using System.Linq;
using library.promo;
using library.types;
using state;
using state.assetkey;
using state.items;
using state.promo;
using state.utils;
using system.localization;
using tutor.tag;
using ui.managers;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using utils.lang;

namespace ui.layout
{
    public static class MapUi
    {
        /// <summary>
        /// Returns the root div; stage, promo and arena buttons all go into the background image
        /// held in container, and the sliced frame is a sibling added after that image.
        /// </summary>
        public static IObj Stage()
        {
            // Assigned inside the initializer so the loops below can add their buttons to the
            // background image rather than to the root.
            IObj container;
            var result = X.Div(U.Parent, U.Parent, 0, 0, 96, 160, null, 1, 1, Layer.Menu)
                [
                    container = X.Img("mission.map.back.stage"),
                    X.ImgSliced("mission.map.frame", U.Parent, U.Parent)
                ];

            // One button per stage at the coordinates from its library item, tagged with a name
            // built from "stage_" and its TypeId; the exclaim marker follows s.Marker and the lock
            // image follows s.Chain.
            GameState.ListAll<SStage>().ForEach(s =>
                {
                    var btn = TagStorage.Tag(
                                  X.BtnFixed
                                      (
                                          s.AssetKey(AssetSize.Normal),
                                          () =>
                                          {
                                              // Unlock is checked on each click, so a stage
                                              // unlocked after the map was built opens its region
                                              // without a rebuild; a locked stage opens the
                                              // restore window for that stage instead.
                                              if (s.IsUnlocked())
                                                  MMain.RegionMap(s.TypeId);
                                              else
                                                  MWindow.RestoreMap(s);
                                          },
                                          null, null, null,
                                          s.LibItem.X, s.LibItem.Y
                                      ), "stage_" + s.TypeId)
                                  [
                                      X.DivFixed(200, 40, Anchor.MiddleBottom, 0, -40)
                                          [
                                          Txt.MapText(s.Name())
                                          ],
                                      X.ImgFixed("ui.marker.exclaim", s.Marker, anchor: Anchor.RightTop),
                                      X.ImgFixed("mission.marker.stagelock", s.Chain)
                                  ];

                    // Completion is read once here and not bound, so the check mark appears only
                    // if the stage was already completed when this map was built.
                    if (s.IsCompleted())
                        btn.Add(X.ImgFixed("mission.marker.check", anchor: Anchor.RightBottom));

                    container.Add(btn);
                }
            );

            // Promos whose type is exactly "hidden" get no button; the rest sit at their library
            // position on the higher menu layer, visible according to s.Show, with s.Timer shown
            // in a timer slot under the map icon.
            foreach (var s in GameState.ListPromos().Where(p => p.LibItem.PromoType != "hidden"))
            {
                var promo = s.LibItem;
                container.Add
                    (
                        X.BtnFixed
                            (
                                "ui.frame.event",
                                s.Show,
                                () => s.ShowPromo(),
                                null, null, null,
                                promo.Position.X,
                                promo.Position.Y,
                                zIndex: Layer.MenuHigh
                            )
                           [
                                X.Img(promo.MapIconAssetKey, null, null, 0, -1),
                                 X.ImgSlicedFixed("mission.slot.timer", 148, null, 30, 0, 0, 4, null, 0, 64)
                                  [
                                     Txt.AhoyAccent(s.Timer)
                                  ]
                           ]
                    );
            }

            // The arena button has no stage data; its label, its reward marker bound to
            // ArenaState.RewardMarker and an info button that opens a tooltip are built here, and
            // the click chooses one of three paths.
            container.Add(X.BtnFixed
                    (
                        "ui.pvp.mapicon", () =>
                        {
                            // Arena needs the player level to reach 15; below that only a notice
                            // is shown.
                            if (Pm.Level.NumValue.Get() < 15)
                            {
                                MWindow.Notify
                                    (L.Wnd.Title.Arena, L.Wnd.Arena.Unavailable);
                            }
                            else if (GameState.ArenaState.TournamentExpired())
                            {
                                // An expired tournament goes through RpcLock.ArenaGet with
                                // MWindow.Arena passed as the callback, rather than opening the
                                // window directly as the last branch does.
                                RpcLock.ArenaGet(MWindow.Arena);
                            } else
                            {
                                MWindow.Arena();
                            }
                        })
                    [
                        X.DivFixed(200, 40, Anchor.MiddleBottom, 0, -40)
                            [
                            Txt.MapText(L.Wnd.Title.Arena)
                            ],
                       X.ImgFixed("ui.marker.exclaim",
                                        GameState.ArenaState.RewardMarker, anchor: Anchor.RightTop),
                        X.BtnFixed("ui.marker.info",
                                        () => MWindow.Tooltip(L.Wnd.Arena.Info), anchor: Anchor.LeftTop,
                                        x: -6, y: -6)
                     ]
                );

            return result;
        }

        /// <summary>
        /// Builds one stage's region view; stageId filters every list below and selects the stage
        /// whose region background and back-button coordinates are used.
        /// </summary>
        public static IObj Region(int stageId)
        {
            // Available and locked missions are gathered separately: available ones become buttons
            // that open the mission preview, with a check mark while NumValue equals 1, and locked
            // ones become dimmed markers without a click action. A mission that is neither
            // available nor locked appears in neither list.
            var missions = GameState.ListAll<SMission>()
                                    .Where(m => m.LibItem.StageId == stageId && m.IsAvailable())
                                    .ToList();
            var lockedMissions = GameState.ListAll<SMission>()
                                        .Where(m => m.LibItem.StageId == stageId && m.IsLocked())
                                        .ToList();
            // Slots with difficulty 0 or 1 are left off. Each remaining slot draws two buttons
            // with the same image and action, shown on opposite signs of SecondsToRefill: below 0
            // the full button, at 0 or above a half-opacity one plus the formatted countdown. For
            // example, -1 shows the ready button, while 0 or 90 shows the dimmed one with a timer.
            var slots = GameState.ListAll<SStageSlot>()
                                 .Where(m => m.LibItem.StageId == stageId
                                             && m.Difficulty.Get() > 1
                                  )
                                 .ToList();

            var stage = GameState.OfTypeId<SStage>(stageId);
            // Whether the business is unlocked is decided at build time: unlocked gives a button
            // to the business window with a marker, otherwise the same image shows a lock and
            // opens a notice naming the mission that unlocks it.
            var business = Gs.Business.GetForStage(stageId);
            var raid = Gs.Raid.GetForStage(stageId);
            var raidShowLvl = GameState.LibSettings.RaidBossConfig.ShowMinLevel;
            // The raid boss show level gates both entries, so business and raid are cleared
            // together; with a show level of 10 and a player level of 9, neither appears on the
            // map.
            if (Pm.Level.NumValue.Get() < raidShowLvl)
            {
                business = null;
                raid = null;
            }

            return X.Div(U.Parent, U.Parent, 0, 0, 96, 160, null, 1, 1, Layer.Menu)
                   [
                    X.Img(stage.GetRegionBack())
                     [
                     X.Div()
                       [
                        missions.Select(m =>
                             TagStorage.Tag(X.BtnFixed(m.AssetKey(AssetSize.Normal), () => MWindow.MissionPreview(m),
                                  null, null, null, m.LibItem.X, m.LibItem.Y), "mission_icon_" + m.TypeId)
                             [

                        X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                          [
                             Txt.MapText(m.Name())
                          ],
                       X.ImgFixed("mission.marker.check", (m.NumValue.Get() == 1).Bool(), anchor: Anchor.RightBottom)
                      ]
                    ).ToArray()
                    ],
                     X.Div()
                       [
                        lockedMissions.Select(m =>
                        {
                            // The icon is captured inside the initializer so its opacity can be
                            // set to half once the node is built; the lock image sits beside it.
                            IImg icon;
                            var node = X.DivFixed(null, null, null, m.LibItem.X, m.LibItem.Y)
                             [
                                icon = X.ImgFixed(m.AssetKey(AssetSize.Normal))
                               ,
                                 X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                                 [
                                    Txt.MapText(m.Name())
                                 ],
                                    X.ImgFixed("ui.lock.small")
                             ];
                            icon.Opacity = 0.5;
                            return node;
                        }).ToArray()
                    ],
                    X.Div()
                       [
                        slots.Select(s => X.DivFixed(null, null, null, s.LibItem.X, s.LibItem.Y)
                             [
                                X.Btn(s.AssetKey(AssetSize.Normal), s.SecondsToRefill.Map(v => v < 0), () => MWindow.SlotPreview(s, false)),
                                X.Btn(s.AssetKey(AssetSize.Normal), s.SecondsToRefill.Map(v => v >= 0), () => MWindow.SlotPreview(s, false), opacity: 0.5),
                                X.ImgSliced("mission.slot.timer", s.SecondsToRefill.Map(v => v >= 0), 148, null, 30, 0, 0, 4, null, 2)
                                [
                                    Txt.AhoyAccent(s.SecondsToRefill
                                        .Map(v => L.Fixed(TimeFormat.Format(v))))
                                ],
                                 X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                                 [
                                    Txt.MapText(s.Name())
                                 ]
                             ]
                        ).ToArray()
                    ],
                       business == null ? null :
                       business.IsUnlocked() ?
                       X.BtnFixed("mission.map.business", () => MWindow.Business(business), null, null, null, business.LibItem.X, business.LibItem.Y)
                       [
                            X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                            [
                                Txt.MapText(L.Wnd.Title.Business(business.Id))
                            ],
                        X.ImgFixed("ui.marker.exclaim", business.Marker, anchor: Anchor.RightTop)
                       ] : X.BtnFixed("mission.map.business", () => ShowUnlockAfter(business.LibItem.UnlockMissionId), null, null, null, business.LibItem.X, business.LibItem.Y)
                        [
                        X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                        [
                            Txt.MapText(L.Wnd.Title.Business(business.Id))
                        ],
                        X.ImgFixed("ui.lock.small")
                        ],
                        raid == null
                            ? null
                            : X.BtnFixed("mission.map.raid", () =>
                                {
                                    // Unlock is checked again on each click and opens the raid
                                    // with false; the lock icon below is chosen once at build
                                    // time.
                                    if (raid.IsUnlocked())
                                        raid.OpenRaid(false);
                                    else
                                        ShowUnlockAfter(raid.LibItem.UnlockMissionId);
                                }, null, null, null, raid.LibItem.X, raid.LibItem.Y)
                                [
                                    raid.IsUnlocked() ? null : X.ImgFixed("ui.lock.small"),
                                    X.DivFixed(200, 40, Anchor.Middle, 0, -60)
                                        [Txt.MapText(L.Item.Raidboss.Map(raid.Id))]
                                ]
                 ],
                 X.ImgSliced("mission.map.frame", U.Parent, U.Parent),
                X.BtnFixed("ui.nav.map", MMain.StageMap, null, null, null, stage.LibItem.BackBtnCoords.X,
                           stage.LibItem.BackBtnCoords.Y, zIndex: Layer.MenuHigh)
            ];
        }

        /// <summary>
        /// Shared by business and raid: looks up the unlocking mission by type id and shows its
        /// translated name in a warning notice that uses the raid unlock text.
        /// </summary>
        private static void ShowUnlockAfter(int missionId)
        {
            var name = GameState.OfTypeId<SMission>(missionId).Name().Translation;
            MWindow.Notify(L.Wnd.Title.Warning,L.Wnd.Raid.Unlock.After(name));
        }
    }


}
