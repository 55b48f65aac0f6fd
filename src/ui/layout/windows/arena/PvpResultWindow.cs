/*
 * Shows the outcome of a fight from data handed to the constructor: the fighters, the player's
 * team, the winning team, the change of place, and the reward pairs. The fight counts as won only
 * when the player's team equals the winning team, and the fighters row keeps only the player's
 * team. OK closes every window, rebuilds the map, header and footer, and opens the arena window
 * last.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.pvp;
using state;
using system.localization;
using ui.layout.resource;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.lang;

namespace ui.layout.windows.arena
{
    /// <summary>
    /// The end of an arena fight: won or lost for the player's team, its fighters, the change of
    /// place and the rewards; OK goes back to the map and the arena.
    /// </summary>
    public class PvpResultWindow : Popup
    {
        private readonly List<Fighter> _fighters;
        private readonly int _forTeam;
        private readonly int _winTeam;
        private readonly int _deltaPlace;
        private readonly List<Pair<int, int>> _rewards;

        /// <summary>
        /// Both Popup flags are set to true; SimplePopupBase names these flags shade and locked.
        /// </summary>
        public PvpResultWindow(List<Fighter> fighters, int forTeam, int winTeam, int deltaPlace, List<Pair<int, int>> rewards) : base(true, true)
        {
            _fighters = fighters;
            _forTeam = forTeam;
            _winTeam = winTeam;
            _deltaPlace = deltaPlace;
            _rewards = rewards;
        }

        protected override IObj MakeContent()
        {
            // The title and the line below it each choose their victory or defeat text from this
            // single comparison.
            var won = _forTeam == _winTeam;
            // Each reward pair holds a type id (First) and an amount (Second). A positive place
            // change gets an explicit plus sign: 3 shows as +3, -2 as -2, and 0 as 0.
            return X.ImgSliced("ui.wnd.reward.pane", 520, U.Content, 12, 12, 24, 14)[
                X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                    won ? Txt.AhoyVictory(L.Wnd.Title.Ahoy.Victory) : Txt.AhoyDefeat(L.Wnd.Title.Ahoy.Defeat),
                    Txt.AhoyAccent(won ? L.Wnd.Arena.Success : L.Wnd.Arena.Failure),
                    X.HDiv(null, null, 0, 0, 0, 0, 8)[
                        _fighters.Where(f => f.Team == _forTeam).Select(f => Frame.Small(GameState.OfTypeId(f.TypeId))).ToArray()
                    ],
                    X.HDiv(null, null, 0, 0, 0, 0, 8)[
                        Txt.AhoyAccent(L.Wnd.Arena.Yourplace),
                        Txt.AhoyYellow(L.Fixed((_deltaPlace > 0 ? "+" : "") + _deltaPlace))
                    ],
                    Area.Dark()[
                        X.HDiv(null, null, 0, 0, 0, 0, 20)[
                            _rewards.Select(r => X.VDiv()[
                                Frame.SmallWithTooltip(GameState.OfTypeId(r.First)),
                                Txt.AhoyNormal((L) r.Second)
                            ]).ToArray()
                        ]
                    ],
                    WinBlock.Spacer(8),
                    Btn.AlwaysGreen(L.Btn.Ok, () =>
                    {
                        // The order matters: every window is closed and the map stage, header and
                        // footer are rebuilt before the arena window opens over them.
                        MWindow.PopAll();
                        MMain.StageMap();
                        MHeader.Default();
                        MFooter.Navigation(NavigationKind.InMap);
                        MWindow.Arena();
                    })
                ]
            ];
        }
    }
}
