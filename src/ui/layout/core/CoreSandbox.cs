/*
 * Starts a single-player battle from a config, or from a JSON file with attempt -1, slot 0 and
 * mission -1. It creates the engine, picks the ambient track by stage, registers the mission's
 * tutorials, then builds, links and shows the renderer and footer. The engine starts only after
 * the footer is linked to the renderer, and the joystick begins listening last.
 */
using coregame;
using coregame.engine;
using coregame.engine.skill;
using coregame.renderer;
using system.sound;
using tutor.runner;
using ui.managers;
using UnityEngine;
using utils.SimpleJSON;

namespace ui.layout.core {
  public class CoreSandbox {
    public CoreSandbox(string filename) : this(-1, 0, -1, JSON.Parse(System.IO.File.ReadAllText(filename))) {
    }

    public CoreSandbox(int attemptId, int slotId, int missionId, JSONNode config) {
      var engine = new CoreEngine(config, false);
      if (engine.Stage == 11) Audio.Jungle();
      else Audio.Seagull();

      Scenarios.RegisterMissionTutorials(missionId, engine.AddScenario);

      var skills = engine.Skills;
      var stick = new Stick();

      var renderer = new UiRenderer(attemptId, slotId, missionId, engine.Stage, 0, stick, coregame.engine.support.GameMode.Field);
      Screen.sleepTimeout = SleepTimeout.NeverSleep;

      var footer = new CoreFooter(skills, renderer.UseSkillClick, engine.SpeedUpCost);
      renderer.Footer = footer;

      MFooter.CoregameFooter(footer, engine);
      MMain.Coregame(renderer.Pane);

      engine.SetRenderer(renderer);
      engine.Start();

      Joystick.Start(stick);
    }
  }
}
