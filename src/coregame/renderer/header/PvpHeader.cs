/*
 * Builds the PvP top bar: the player level, one small portrait per team type id with a "dead"
 * overlay, and a moves counter. UpdateParam with ID_DEAD marks a type id dead at once. With
 * ID_MOVES it returns a chain that updates the counter only when it runs, as PvpEngine queues
 * after each turn. Any other id throws.
 */
using System.Collections.Generic;
using System.Linq;
using system.localization;
using ui.layout.resource;
using ui.managers;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;
using coregame.renderer.maneuver;
using ui.x.prop;
using state;
using state.assetkey;
using static ui.x.X;
using static ui.x.support.U;

namespace coregame.renderer.header
{
    public class PvpHeader : ICoreHeader
    {
        /// <summary>
        /// For ID_DEAD the value is a fighter type id. For ID_MOVES it is the number of remaining
        /// moves.
        /// </summary>
        public const int ID_DEAD = 0;
        public const int ID_MOVES = 1;

        private readonly List<int> _team;

        /// <summary>
        /// Each portrait's overlay maps over this list and checks whether its own type id is in it.
        /// </summary>
        private readonly AVar<List<int>> _dead = new AVar<List<int>>(new List<int>());

        /// <summary>
        /// Starts at 0 until the first ID_MOVES chain runs.
        /// </summary>
        public AVar<int> MovesLeft = new AVar<int>(0);

        public PvpHeader(List<int> team)
        {
            _team = team;
            MakeHeader();
        }

        public Chainable UpdateParam(int id, int value)
        {
            if (id == ID_DEAD)
            {
                // Applied at call time, not in the returned chain, which is empty. The same list
                // is mutated and then set back. Repeated ids are appended again.
                var dead = _dead.Get();
                dead.Add(value);
                _dead.Set(dead);
                
                return M.Empty();
            }

            if (id == ID_MOVES)
            {
                // Deferred until the chain runs, so the counter changes in step with the queued
                // turn animations.
                return M.Lambda(() => MovesLeft.Set(value));
            }

            throw new System.InvalidOperationException("Unknown param " + id);
        }

        public void Shutdown()
        {
            MovesLeft.Destroy();
            _dead.Destroy();
        }

        private void MakeHeader()
        {
            var header = Div(Parent, Parent, 0, 0, 0, 0, null, 1, 1, 10000)[
                ImgSlicedFixed("ui.marginal.header.back", Parent, null, 0, 0, 0, 0, Anchor.MiddleTop, 0, 0, 1, 1, 1)[
                    HDiv(Parent, null, 20, 20, 0, 0, 14)[
                        Div(70, null, 0, 0, 0, 0, Anchor.RightTop)[
                            Img("res.playerlevel.header")[
                                Txt.HeaderPlayerLvl(GameState.OfTypeId(PermanentId.IdPlayerLevel).NumValue.CastToT())
                            ]
                        ],
                        WinBlock.Spacer(60),
                        HDiv(Parent, null, 0, 0, 2, 0, 10, Anchor.LeftMiddle)[
                            _team.Select(m =>
                            {
                                // Portraits are matched by type id, so members sharing a type id
                                // all show as dead once that id is listed.
                                return Frame.Small(GameState.OfTypeId(m).AssetKey(AssetSize.Small))[
                                    Img("coregame.dead", _dead.Map(d => d.Contains(m)))
                                ];
                            }).ToArray()
                        ],
                        WinBlock.FillSpacer(),
                        ImgSliced("village.ui.frame", 144)[
                            HDiv(Parent, null, 10, 0, 0, 4, 0, Anchor.LeftMiddle)[
                                Img("ui.pvp.move"),
                                Div(Parent, null, 0, 16, 0, 0, Anchor.Middle)[
                                    Txt.AhoyAccent(MovesLeft.CastToT())
                                ]
                            ]
                        ]
                    ]
                ]
            ];

            MHeader.Coregame(header);
        }
    }
}
