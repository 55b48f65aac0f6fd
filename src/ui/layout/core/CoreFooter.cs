/*
 * Builds the battle footer: a row of five skill buttons and a popup for charging a skill early
 * with a video or rubies. Each shown skill gets a SkillUpdater, created while GetPane builds the
 * row. The footer's Ticker subscription drives these updaters every tick to shade the uncharged
 * part of each icon and play the ready glow. Pressing an uncharged skill stores its id and opens
 * the popup, whose buttons feed the engine a buy input for that id. Stop detaches from the ticker
 * and destroys the updaters' bound values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame;
using coregame.engine;
using coregame.engine.input;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.renderer;
using state;
using state.video;
using ui.managers;
using ui.q.types;
using ui.scene;
using system.localization;
using system.sound;
using ui.layout.resource;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine.Events;

namespace ui.layout.core {
  public class CoreFooter {
    readonly Action<Skill> _useHandler;
    readonly int _speedUpCost; //rubies
    /// <summary>
    /// Id of the skill whose popup was last opened; both the video and the ruby purchase buy this
    /// skill.
    /// </summary>
    int _speedUpSkillId;
    readonly List<Skill> _skills;
    /// <summary>
    /// Rubies spent through this footer so far; added to the cost when checking the balance.
    /// </summary>
    int _spentRubies;

    /// <summary>
    /// Visibility of the speed-up popup and its full-screen backdrop; setting it false closes both.
    /// </summary>
    readonly AVar<bool> _speedUp = new AVar<bool>(false);
    readonly AVar<bool> _hasVideo = new AVar<bool>(Video.HasCoreGameVideo.Get());

    readonly List<SkillUpdater> _skillUpdaters = new List<SkillUpdater>();

    public CoreFooter(List<Skill> skills, Action<Skill> useHandler, int speedUpCost) {
      _useHandler = useHandler;
      _speedUpCost = speedUpCost;
      _skills = new List<Skill>();
      // Always exactly five slots. Missing ones become null and render as empty frames, and skills
      // past the fifth are dropped. Example: three skills give [a, b, c, null, null].
      for (var i = 0; i < 5; i++) _skills.Add(skills.Count > i ? skills[i] : null);
      // Ticks start at construction, but there are no updaters to drive until GetPane builds the
      // skill row.
      Ticker.OnTick += Tick;
    }

    public void Stop() {
      Ticker.OnTick -= Tick;
      foreach (var updater in _skillUpdaters) updater.Stop();
    }

    void Tick() {
      var t = UnityEngine.Time.time;
      foreach (var updater in _skillUpdaters) updater.Tick(t);
    }

    public void HideSpeedUp() => _speedUp.Set(false);

    IObj SkillNode(Skill skill) {
      if (skill == null) return SkillFrame.Normal(null, null);
      var updater = new SkillUpdater(skill);
      _skillUpdaters.Add(updater);
      return X.Btn("ui.frame.ability", () => {
        // An uncharged skill opens the popup and turns auto play off instead of being used; only a
        // full skill reaches the use handler.
        if (skill.Amount < skill.Cap) {
          _speedUpSkillId = skill.SkillId;
          _speedUp.Set(true);
          UiRenderer.Auto.Set(false);
        } else _useHandler(skill);
      })
      .With(
        X.Img(skill.GetAssetKey(), zIndex: -1)
          .With(updater.Filler = X.ImgFilledRadial("ui.shade.black50"))
          .With(X.ImgSliced("coregame.ability.glow", updater.glowShow))
          .With(X.Img(updater.aniAssetKey, updater.aniShow))
      )
      .With(X.ImgFixed("coregame.ability.bar", updater.canSpeedUp, anchor: Anchor.MiddleBottom, y: -18)
        .With(X.ImgFixed("coregame.ability.speedup", x: 2))
      );
    }
    
    /// <summary>
    /// Skill nodes and their updaters are created when this runs. The transparent backdrop button
    /// is shown together with the popup and closes it when tapped.
    /// </summary>
    public IObj GetPane(ICoreEngine engine) => X.Div(U.Parent, U.Parent)
      .With(
        X.ImgSlicedFixed("ui.marginal.footer.back", U.Parent, anchor: Anchor.MiddleBottom)
          .Add(
            X.HDiv(spacing: 22)
              .Add(_skills.Select(SkillNode).ToArray()),
            X.BtnSliced("ui.shade.white00", _speedUp, () => _speedUp.Set(false), U.Parent, U.Parent, zIndex: 1599)
              .With(
                X.ImgSlicedFixed("ui.frame.popup", U.Content, U.Content, anchor: Anchor.MiddleBottom, y: 172) 
                  .With(
                    X.VDiv(null, null, 12, 12, 12, 12, 12)
                      .Add(
                        X.BtnSliced("ui.btn.blue", _hasVideo, () => SpeedUpForVideo(engine), width: 204.0)
                          .Add(
                            X.HDiv(U.Parent, null, spacing: 8)
                              .Add(
                                Txt.BtnGreen(L.Btn.Speedup0),
                                X.Img("ui.video")
                              ),
                            X.ImgFixed("ui.marker.videocount", anchor: Anchor.RightTop, x: -8, y: -8)
                              .With(Txt.SmallerLight(Video.AvailableCoregame.CastToT()))
                          ),
                        X.BtnSliced("splash.btn.green", () => SpeedUpForRubies(engine), width: 204.0)
                          .With(
                            X.HDiv(U.Parent, null, spacing: 8)
                              .Add(
                                Txt.BtnGreen(L.Btn.Speedup0),
                                X.Img("res.gem.tiny"),
                                Txt.BtnGreen(_speedUpCost)
                              )
                          )
                      )
                  )
              )
          )
      );

    void SpeedUpForVideo(ICoreEngine engine) {
      // The video button hides first so it cannot be pressed again while the video plays. The
      // popup closes at once, and the purchase is fed only if the video reports success.
      _hasVideo.Set(false);
      GameState.RewardVideoState.WatchVideoLocal((bool res) => {
        if (res) engine.FeedPlayerInput(PlayerInput.BuySkillInBattle(true, _speedUpSkillId));
        else MWindow.Notify(L.Wnd.Title.Error, L.Notify.Ad.Unsuccessful);
      });
      _speedUp.Set(false);
    }

    void SpeedUpForRubies(ICoreEngine engine) {
      var rubies = GameState.OfTypeId(2).NumValue.Get();
      // Rubies already spent here count against the balance. Example: balance 30, cost 10, spent
      // 20 gives 30 < 30, false, so the buy goes through and spent becomes 30; the next try gives
      // 30 < 40 and shows the no-rubies window.
      if (rubies < _spentRubies + _speedUpCost) MWindow.NoRubies();
      else {
        engine.FeedPlayerInput(PlayerInput.BuySkillInBattle(false, _speedUpSkillId));
        _spentRubies += _speedUpCost;
        _speedUp.Set(false);
      }
    }

    /// <summary>
    /// Holds the bound values of one skill node and recomputes them from the skill's charge on each
    /// tick.
    /// </summary>
    class SkillUpdater {
      readonly Skill _skill;

      public readonly AVar<bool> glowShow = new AVar<bool>(false);
      public readonly AVar<string> aniAssetKey = new AVar<string>("ani.skillglow");
      public readonly AVar<bool> aniShow = new AVar<bool>(false);
      public readonly AVar<bool> canSpeedUp = new AVar<bool>(true);

      public IImg Filler;
      /// <summary>
      /// Starts at -1, the charging state, which matches the initial bound values, so a skill still
      /// charging on its first tick changes nothing.
      /// </summary>
      int _stateCache = -1;
      /// <summary>
      /// Starts at -1. A skill already full on the first tick gets (t + 1) * 12 ≥ 12, capped to 5,
      /// so it shows the steady glow with no animation.
      /// </summary>
      double _lastT = -1;

      public SkillUpdater(Skill skill) {
        _skill = skill;
      }

      public void Tick(double time) {
        var need = _skill.Cap - _skill.Amount;
        if (need < 0) need = 0;
        // Keeps the time of the last tick while charging, so the glow is timed from the moment the
        // skill became full.
        if (need > 0) _lastT = time;

        // The state is -1 while charging; once full it advances twelve steps per second, capped at
        // 5. Example: 0.2 s after full gives 2.4, truncated to 2, which shows ani.skillglow_2.
        // From 5/12 s on, the steady glow replaces the animation.
        var state = need > 0 ? -1 : (int) ((time - _lastT) * 12);
        if (state > 5) state = 5;

        if (state != _stateCache) {
          _stateCache = state;
          glowShow.Set(state == 5);
          aniAssetKey.Set(state > 0 && state < 5 ? "ani.skillglow_" + state : "ani.skillglow");
          aniShow.Set(state >= 0 && state <= 4);
          // The speed-up bar shows only while the skill is charging.
          canSpeedUp.Set(state == -1);
        }

        // The shaded share is the missing charge. Example: Cap 4 and Amount 1 give 0.75.
        Filler.FillPercent = need * 1.0 / _skill.Cap;
      }

      public void Stop() {
        glowShow.Destroy();
        aniAssetKey.Destroy();
        aniShow.Destroy();
        canSpeedUp.Destroy();
      }
    }
  }
}
