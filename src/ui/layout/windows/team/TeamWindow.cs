/*
 * Lists the heroes that are not fake and have a level above 0, in a three-column grid inside a
 * scroll box, ordered by the library's Sorting value. Each cell's portrait opens a HeroWindow. Its
 * button toggles team membership, and the button's title follows IsInTeam.
 */
using System.Linq;
using state;
using state.assetkey;
using state.items;
using system.localization;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows.team
{
    /// <summary>
    /// The hired heroes (level above 0) with their level, tier, might and team mark. The button
    /// puts a hero into the team or takes it out; a tap on the portrait opens the hero.
    /// </summary>
    public class TeamWindow : UntabbedWindow
    {
        protected override int Width()
        {
            return 552;
        }

        protected override int Height()
        {
            return 844;
        }

        protected override L Title()
        {
            return L.Wnd.Title.Team;
        }

        protected override IObj WindowContent()
        {
            // The list is taken once when the content is built. A hero at level 0 stays out until
            // the content is built again, even if it levels up meanwhile.
            var heroes = GameState.ListAll<SHero>()
                .Where(h => !h.IsFake && h.Level.NumValue.Get() > 0)
                .OrderBy(h => h.LibItem.Sorting)
                .ToList();
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12)[
                Area.Light(U.Parent, U.Parent)[
                    X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                        X.GridDiv(U.Parent, U.Content, 3, 140, 236, 6, 6, 0, 0, 12, 12, Anchor.MiddleTop)[
                            heroes.Select(HeroCell).ToArray()
                        ]
                    ]
                ]
            ];
        }

        private static IObj HeroCell(SHero hero)
        {
            // The cell is 140 by 236, the same size the grid gives each cell.
            return X.VDiv(140, 236, 0, 0, 0, 0, 4)[
                X.Btn("ui.frame.metal", () => MWindow.Push(new HeroWindow(hero)))[
                    X.Img(hero.AssetKey(AssetSize.Normal)),
                    X.ImgFixed("ui.marker.check", hero.IsInTeam, anchor: Anchor.RightTop, zIndex: 2),
                    X.ImgFixed("ui.marker.exclaim", hero.GlobalMarker, anchor: Anchor.LeftTop, zIndex: 2)
                ],
                X.HDiv(null, null, 0, 0, 0, 0, 6)[
                    X.Img("ui.rating.lightstar"),
                    Txt.Accent(hero.Level.ValueFormatted),
                    X.Img("ui.marker.team.mastery"),
                    Txt.Accent(hero.Tier.NumValue.Map(L.Hero.Tier.Letter))
                ],
                Txt.Accent(hero.Might.CastToT()),
                Btn.Blue(hero.IsInTeam.Map(v => v ? L.Btn.Hero.From.Team : L.Btn.Hero.To.Team), true.Bool(), hero.ToggleInTeam, 136)
            ];
        }
    }
}
