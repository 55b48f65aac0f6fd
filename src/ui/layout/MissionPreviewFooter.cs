/*
 * Builds a footer pane with one skill frame per team position, at least five. The stored team is
 * mapped to a list of hero ids padded with -1, and Repeat turns each id into a node through
 * SkillNode. An id of -1 gives an empty frame, and any other id gives the hero's first skill with
 * the hero's small portrait on top.
 */
using System.Collections.Generic;
using state;
using state.assetkey;
using state.items;
using ui.layout.resource;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout
{
    public static class MissionPreviewFooter
    {
        static IObj SkillNode(int heroId)
        {

            if (heroId == -1)
                return SkillFrame.Normal(null, null);

            var hero = GameState.OfTypeId<SHero>(heroId);

            // The hero is expected to have at least one skill; only index 0 is shown, and its
            // click action does nothing.
            var skill = hero.Skills[0];

            return SkillFrame.Normal(skill, () => { })
                [
                    X.DivFixed(0, 0, Anchor.MiddleTop, 0, 0, 0, 0, 0, 0, 3)
                        [
                        Frame.Small(hero.AssetKey(AssetSize.Small))
                        ]
                ];
        }

        public static IObj GetPane()
        {
            return X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 10000)
                   [
                    X.ImgSlicedFixed("ui.marginal.footer.back", U.Parent, null, 0, 0, 0, 0, Anchor.MiddleBottom)
                      [
                       X.HDiv(U.Parent, U.Parent, spacing: 22)[system.storage.LocalStorage.Team.Map(team =>
                            {
                                 var result = new List<int>();
                                 team.ForEach(e => result.Add(e));

                                 // Pads to five entries, e.g. a team of three ids becomes [a, b,
                                 // c, -1, -1]; a team of five or more is kept whole with no
                                 // padding.
                                 for (var i = result.Count; i < 5; i++)
                                     result.Add(-1);
                                 return result;
                             }).Repeat(
                             k => SkillNode(k)
                           )]
                     ]
                   ];
        }
    }
}
