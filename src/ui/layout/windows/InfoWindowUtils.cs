/*
 * Builds the bodies of info popups for a mastery, level or skill blocked by a missing resource,
 * and for plain skill inspection. Each public method returns a 520-wide SimplePopup whose content
 * is a vertical stack of sections from the private helpers. The requirement row, amount text and
 * where-to-get section all read the same RejectEntry. Tier items are treated specially: their
 * numeric value is shown as a tier letter.
 */
using System.Collections.Generic;
using System.Linq;
using state.assetkey;
using UnityEngine.Events;
using library.item.libraryItem.heroSkillLevels;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.lang;
using L = system.localization.L;

namespace ui.layout.windows {
  public static class InfoWindowUtils {
    public static Popup MasteryOrLevelMissingResource(state.items.Item masteryOrLevel, state.reject.RejectEntry missingResource) => new SimplePopup(520, U.Content, masteryOrLevel.Name(),
      X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[new IObj[] {
        MasteryOrLevelShortInfo(masteryOrLevel),
        Txt.NormalMultiline(masteryOrLevel.Description(), U.Parent, U.Default),
        ResRequiredRight(missingResource),
        WhereToGetArea(missingResource)
      }]);

    /// <summary>
    /// Shows the skill with no requirement; SkillRequiredResource adds a tiny requirement row and
    /// the where-to-get section to these same two blocks.
    /// </summary>
    public static Popup SkillInfo(state.items.SSkill skill) => new SimplePopup(520, U.Content, skill.Name(),
      X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[new IObj[] {
        SkillGeneralInfo(skill),
        SkillStats(skill)
      }]);

    public static Popup SkillRequiredResource(state.items.SSkill skill, state.reject.RejectEntry missingResource) => new SimplePopup(520, U.Content, skill.Name(),
      X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[new IObj[] {
        SkillGeneralInfo(skill),
        SkillStats(skill),
        ResRequiredRightTiny(missingResource),
        WhereToGetArea(missingResource)
      }]);

    /// <summary>
    /// The popup is titled with the generic Required label, not an item name. The header pairs the
    /// item name with a small frame carrying the single needed value.
    /// </summary>
    public static Popup WhereToGet(state.reject.RejectEntry missingResource) => new SimplePopup(520, U.Content, L.Wnd.Required,
      X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[new IObj[] {
        X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[new IObj[] {
          Txt.Accent(missingResource.Item.Name()),
          Frame.SmallWithSlash(missingResource.Item, missingResource.Needed.GetSingleValue())
        }],
        WhereToGetArea(missingResource)
      }]);

    /// <summary>
    /// Tier items show their image, tier letter and tier name, all derived from NumValue; any other
    /// item shows its image, the full Level label and the raw number.
    /// </summary>
    static IObj MasteryOrLevelShortInfo(state.items.Item masteryOrLevel) =>
      masteryOrLevel is state.items.STier
        ? X.HDiv(U.Parent, null, 0, 0, 0, 0, 8, Anchor.LeftMiddle)[new IObj[] {
          X.Img(masteryOrLevel.AssetKey(AssetSize.Tiny)),
          Txt.Accent(L.Hero.Tier.Letter(masteryOrLevel.NumValue.Get())),
          Txt.Accent(L.Hero.Tier.Name(masteryOrLevel.NumValue.Get()))
        }]
        : X.HDiv(U.Parent, null, 0, 0, 0, 0, 8, Anchor.LeftMiddle)[new IObj[] {
          X.Img(masteryOrLevel.AssetKey(AssetSize.Tiny)),
          Txt.Accent(L.Wnd.Level.Full),
          Txt.Accent((L) masteryOrLevel.NumValue.Get())
        }];

    static IObj SkillGeneralInfo(state.items.SSkill skill) => X.HDiv(U.Parent, null, 0, 0, 0, 0, 12)[new IObj[] {
      X.Img("ui.frame.ability")[new IObj[] { X.Img(skill.AssetKey(AssetSize.Normal)) }],
      Txt.NormalMultiline(skill.Description(), U.Parent, U.Default)
    }];

    /// <summary>
    /// Builds rows of label, current value and next value. With lvl 3, the level-3 library entry
    /// fills the current column and the level-4 entry the next. If no level-4 entry exists, every
    /// next cell reads Max; if no level-3 entry exists, current parameter values read 0.
    /// </summary>
    static IObj SkillStats(state.items.SSkill skill) {
      var lvl = skill.NumValue.Get();
      var currLvl = skill.LibItem.Levels.Find(l => l.Level == lvl);
      var nextLvl = skill.LibItem.Levels.Find(l => l.Level == (lvl + 1));

      var res = new List<Triplet<L, L, L>> {
        new(L.Wnd.Level.Full, (L) lvl, nextLvl == null ? L.Wnd.Max : (L) (lvl + 1))
      };

      // Parameter localization keys are 1-based (i + 1), while Params is indexed from 0.
      for (var i = 0; i < skill.LibItem.ParamsCount; i++) {
        res.Add(new Triplet<L, L, L>(
          L.Skill.Param.Name(skill.TypeId, i + 1),
          currLvl == null ? (L) 0 : L.Skill.Param.Value(skill.TypeId, i + 1, currLvl.Params[i]),
          nextLvl == null ? L.Wnd.Max : L.Skill.Param.Value(skill.TypeId, i + 1, nextLvl.Params[i])));
      }

      return Area.Light(null, null)[new IObj[] {
        X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
          res.Select(p => X.HDiv(U.Parent)[new IObj[] { Txt.AccentLeft(p.First, 150), Txt.AccentCenter(p.Second), X.Img("ui.marker.next"), Txt.AccentCenter(p.Third) }])
            .ToArray()]
      }];
    }

    static IObj ResRequiredRight(state.reject.RejectEntry requirement) => X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[new IObj[] {
      Txt.Accent(L.Wnd.Required),
      Txt.AccentCenter(requirement.Item.Name()),
      Frame.SmallWithTooltip(requirement.Item),
      Txt.Accent(AmountFormatted(requirement))
    }];

    /// <summary>
    /// Same as ResRequiredRight, except it shows the item's tiny image instead of a small frame
    /// with a tooltip.
    /// </summary>
    static IObj ResRequiredRightTiny(state.reject.RejectEntry requirement) => X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[new IObj[] {
      Txt.Accent(L.Wnd.Required),
      Txt.AccentCenter(requirement.Item.Name()),
      X.Img(requirement.Item.AssetKey(AssetSize.Tiny)),
      Txt.Accent(AmountFormatted(requirement))
    }];

    /// <summary>
    /// A tier requirement of value n shows the tier letter for n; any other requirement shows the
    /// plain needed number.
    /// </summary>
    static L AmountFormatted(state.reject.RejectEntry requirement) {
      if (requirement.Item is state.items.STier) return L.Hero.Tier.Letter(requirement.Needed.GetSingleValue());
      return (L) requirement.Needed.GetSingleValue();
    }

    /// <summary>
    /// With no locations, a fixed message and a map button appear instead; the button clears the
    /// whole window stack before switching to the map stage.
    /// </summary>
    static IObj WhereToGetArea(state.reject.RejectEntry requirement) {
      var itemLocations = requirement.Item.WhereToGet(requirement);
      if (itemLocations.Count == 0) {
        return X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[new IObj[] {
          Txt.AccentLeft(L.Wnd.Howtoget0),
          Area.Light(null, 84)[new IObj[] {
            X.HDiv(U.Parent, U.Parent)[new IObj[] {
              Txt.AccentMultiline(L.Wnd.Howtoget.Nowhere, U.Parent, U.Parent),
              Btn.AlwaysGreen(L.Btn.Map, delegate {
                MWindow.PopAll();
                MMain.StageMap();
              }, 140)
            }]
          }]
        }];
      }

      return X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[new IObj[] {
        Txt.AccentLeft(L.Wnd.Howtoget0),
        X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[itemLocations.Select(item => item.Content()).ToArray()]
      }];
    }
  }
}
