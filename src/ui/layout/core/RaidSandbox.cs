/*
 * Starts a raid battle from a config, or from a JSON file with attempt -1. It follows the
 * single-player start, with three differences: the engine gets true as its second argument, the
 * renderer gets the boss room id and raid mode with slot and mission 0, and no tutorials are
 * registered. The joystick starts after the engine.
 */
using coregame;
using coregame.engine;
using coregame.engine.skill;
using coregame.engine.support;
using coregame.renderer;
using system.sound;
using ui.managers;
using UnityEngine;
using utils.SimpleJSON;

namespace ui.layout.core {
  public class RaidSandbox {
    public RaidSandbox(string filename) : this(-1, 0, JSON.Parse(System.IO.File.ReadAllText(filename))) {
    }

    public RaidSandbox(int attemptId, int bossRoomId, JSONNode config) {
      var engine = new CoreEngine(config, true);
      if (engine.Stage == 11) Audio.Jungle();
      else Audio.Seagull();

      var skills = engine.Skills;
      var stick = new Stick();

      var renderer = new UiRenderer(attemptId, 0, 0, engine.Stage, bossRoomId, stick, GameMode.Raid);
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
