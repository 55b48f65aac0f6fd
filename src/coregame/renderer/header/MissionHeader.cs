/*
 * Builds the mission top bar and registers it through MHeader.Coregame as soon as the header is
 * constructed. The bar shows the player level and, for each goal, an icon frame with a "progress /
 * required" counter. Each goal's reactive values are kept by goal Id. UpdateParam returns a chain
 * that sets them and pulses the icon when it runs, and Shutdown destroys them.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.mission;
using coregame.renderer.maneuver;
using system.localization;
using ui.layout.resource;
using ui.managers;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using state;
using state.assetkey;
using static ui.x.X;
using static ui.x.support.U;

namespace coregame.renderer.header
{
    public class MissionHeader : ICoreHeader
    {
        private readonly List<MissionEntry> _goals;

        /// <summary>
        /// Filled by MakeHeader. If two goals share an Id, both widgets appear but only the last
        /// one can be updated.
        /// </summary>
        private Dictionary<int, GoalUi> _goalsData = new Dictionary<int, GoalUi>();

        public MissionHeader(List<MissionEntry> goals)
        {
            _goals = goals;
            MakeHeader();
        }

        public Chainable UpdateParam(int id, int value)
        {
            // An unknown id yields an empty chain instead of throwing.
            if (!_goalsData.ContainsKey(id))
            {
                return M.Empty();
            }
            else
            {
                var entry = _goalsData[id];

                // Values change when the chain runs, not when UpdateParam is called. A goal counts
                // as complete once the value reaches Total.
                return M.Lambda(() =>
                {
                    entry.Progress.Set(value);
                    entry.Complete.Set(value >= entry.Total);
                }).Fork(M.Scale(entry.Img, 1, 2, 0.6, Easing.Sine));
            }
        }

        /// <summary>
        /// Destroys only the reactive values, not the views built from them.
        /// </summary>
        public void Shutdown()
        {
            foreach (var d in _goalsData.Values)
            {
                d.Progress.Destroy();
                d.Complete.Destroy();
            }
        }

        private void MakeHeader()
        {
            var header = Div(Parent, Parent, 0, 0, 0, 0, null, 1, 1, 10000, null)[
                ImgSlicedFixed("ui.marginal.header.back", Parent, null, 0, 0, 0, 0, Anchor.MiddleTop, 0, 0, 1, 1, 1)[
                    HDiv(Parent, null, 20, 20, 0, 0, 14)[
                        Div(70, null, 0, 0, 0, 0, Anchor.RightTop)[
                            Img("res.playerlevel.header")[
                                Txt.HeaderPlayerLvl(GameState.OfTypeId(PermanentId.IdPlayerLevel).NumValue.CastToT())
                            ]
                        ],
                        HDiv(Parent, null, 0, 0, 2, 0, 10)[
                            _goals.Select(goal =>
                            {
                                // Progress starts at 0 and Complete at false whatever the real
                                // state is, until the first UpdateParam.
                                var d = new GoalUi {Total = goal.Required, Progress = new AVar<int>(0), Complete = new AVar<bool>(false)};

                                var goalView = Div(Parent, null, 32, 0, 0, 0)[
                                    ImgFixed(goal.BannerAssetKey, null, null, 0, 0, 12, 0, Anchor.LeftMiddle, Anchor.MiddleTop, 0, 16, 1, 1, 0, 2)[
                                        d.Img = Frame.SmallOrGreen(goal.AssetKey, d.Complete)
                                    ],
                                    ImgSliced("ui.bar.light", Parent, 62, 0, 4, 4, 6)[
                                        HDiv(Parent, null, 60, 4, 0, 0, 4, Anchor.Middle)[
                                            Txt.HeaderMissionGoal(d.Progress.CastToT()),
                                            Txt.HeaderMissionGoal(L.Fixed("/")),
                                            Txt.HeaderMissionGoal(goal.Required)
                                        ]
                                    ]
                                ];

                                _goalsData[goal.Id] = d;

                                return goalView;
                            }).ToArray()
                        ]
                    ]
                ]
            ];

            MHeader.Coregame(header);
        }

        /// <summary>
        /// Per-goal state: the icon, the target count, and the reactive values bound into the
        /// widget.
        /// </summary>
        private class GoalUi
        {
            public IObj Img;
            public int Total;
            public AVar<int> Progress;
            public AVar<bool> Complete;
        }
    }
}
