/*
 * Shows five read-only skill slots for a PvP battle, with no buttons and no ticking. Charge values
 * arrive through UpdateSkillNode, which sets the matching slot's shading; a negative value marks
 * the slot dead for good.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.skill;
using ui.x;
using ui.x.iface;
using ui.x.support;
using ui.q.types;

namespace ui.layout.core {
  public class PvpFooter {
    readonly List<Skill> _skills;

    readonly List<SkillUpdater> _skillUpdaters = new List<SkillUpdater>();

    public PvpFooter(List<Skill> skills) {
      _skills = new List<Skill>();
      // Pads to exactly five slots, dropping any past the fifth.
      for (var i = 0; i < 5; i++) _skills.Add(skills.Count > i ? skills[i] : null);
    }

    IObj SkillNode(Skill skill) {
      if (skill == null) return ui.layout.resource.SkillFrame.Normal(null, null);
      var updater = new SkillUpdater(skill);
      _skillUpdaters.Add(updater);
      return X.Img("ui.frame.ability", zIndex: 2)
        .With(
          X.Img(skill.GetAssetKey(), zIndex: -1)
            .With(updater.filler = X.ImgFilledRadial("ui.shade.black50"))
        );
    }

    public IObj GetPane() => X.Div(U.Parent, U.Parent)
      .With(
        X.ImgSlicedFixed("ui.marginal.footer.back", U.Parent, anchor: Anchor.MiddleBottom)
          .With(
            X.HDiv(spacing: 22)
              .Add(_skills.Select(SkillNode).ToArray())
          )
      );

    public void UpdateSkillNode(Skill skill, int value) {
      // Matches the first updater holding this same skill object. A skill that is not shown, or
      // any call made before GetPane builds the row, is ignored.
      var updater = _skillUpdaters.FirstOrDefault(u => u.Skill == skill);
      if (updater != null) updater.Update(value);
    }

    class SkillUpdater {
      public readonly Skill Skill;
      public IImg filler;

      int _oldVal;
      bool _dead;

      public SkillUpdater(Skill skill) {
        Skill = skill;
      }

      public void Update(int value) {
        if (_dead) return;
        // A negative value fully shades the slot and adds the dead image, and every later update
        // is ignored.
        if (value < 0) {
          _dead = true;
          filler.FillPercent = 1;
          filler.Add(X.Img("coregame.dead"));
        } else {
          // A drop from positive to zero adds one single-loop glow. Since _oldVal starts at 0, a
          // first value of 0 adds none.
          if (_oldVal > 0 && value == 0)
            filler.Add(X.AniFixed("ani.skillglow",
              new AniConfig(12, AniMode.SingleLoop, 0)));
          var need = Skill.Cap - value;
          if (need < 0) need = 0;
          // Example: Cap 4 and value 1 give need 3, so 0.75 of the icon is shaded.
          filler.FillPercent = need * 1.0 / Skill.Cap;
          _oldVal = value;
        }
      }
    }
  }
}
