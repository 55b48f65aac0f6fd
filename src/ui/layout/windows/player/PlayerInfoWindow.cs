/*
 * Shows the player's name, level, experience against the next level's requirement, and the bonuses
 * of the current level. The level, the experience item and the next level's data are read once
 * when the content is built, and OK pops the window.
 */
using System;
using System.Linq;
using state;
using state.utils;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.player
{
    /// <summary>
    /// The player: name, level, experience against the next level's, and the bonuses of the level.
    /// </summary>
    public class PlayerInfoWindow : SimplePopupBase
    {
        public PlayerInfoWindow() : base(true, false)
        {
        }

        protected override IObj ContentPane()
        {
            // The level is read once rather than bound, so the bonus list and the next level
            // reflect its value at build time.
            var level = Pm.Level.NumValue.Get();
            var exp = GameState.OfTypeId(PermanentId.IdExperience);
            // No entry for level + 1 means the top level: the text shows Max and the progress bar
            // is left out.
            var next = PlayerLevelsInfo.LevelLibData.Find(l => l.Level == level + 1);
            // The bar fills to experience over the next requirement, capped at 1, with the divisor
            // kept at least 1. For example, 450 of 600 fills 0.75, and 700 of 600 stays full.
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Txt.Header(GameState.Name.Map(n => L.Fixed(n ?? ""))),
                X.HDiv(null, null, 0, 0, 0, 0, 8)[Txt.Accent(L.Wnd.Player.Level), Txt.Accent(Pm.Level.ValueFormatted)],
                X.HDiv(null, null, 0, 0, 0, 0, 8)[
                    Frame.SmallWithTooltip(exp),
                    Txt.Accent(next == null ? L.Wnd.Max : L.Fixed(exp.NumValue.Get() + "/" + next.Experience))
                ],
                next == null ? null : X.ProgressGreen(400, Math.Min(1.0, (double) exp.NumValue.Get() / Math.Max(1, next.Experience))),
                Area.Light()[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        PlayerLevelsInfo.GetBonusesForLevel(level).Select(b => X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                            Frame.SmallWithTooltip(GameState.OfTypeId(b.First)),
                            Txt.AccentLeft(L.Item.Bonus.Value(b.First, b.Second), 360)
                        ]).ToArray()
                    ]
                ],
                Btn.AlwaysGreen(L.Btn.Ok, MWindow.Pop, 160)
            ];
        }

        protected override L Title() => L.Wnd.Player.Common;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}
