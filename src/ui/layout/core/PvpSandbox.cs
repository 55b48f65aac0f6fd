/*
 * Starts a PvP battle from a config, or from a JSON file with default result values, rendered with
 * stage 4, no stick and PvP mode. Open windows are popped before the footer and main pane show.
 * The footer is linked to the renderer before the engine starts, and no joystick is started.
 */
using System.Collections.Generic;
using coregame;
using coregame.engine;
using coregame.engine.support;
using coregame.pvp;
using coregame.renderer;
using ui.managers;
using UnityEngine;
using utils.lang;
using utils.SimpleJSON;

namespace ui.layout.core {
  public class PvpSandbox {
    public PvpSandbox(string filename) : this(JSON.Parse(System.IO.File.ReadAllText(filename))) { }

    public PvpSandbox(JSONNode config, int winTeam = 0, int deltaPlace = 0, List<Pair<int, int>> rewards = null) {
      var engine = new PvpEngine(config, winTeam, deltaPlace, rewards);

      var renderer = new UiRenderer(0, 0, 0, 4, 0, null, GameMode.Pvp);
      Screen.sleepTimeout = SleepTimeout.NeverSleep;

      var footer = new PvpFooter(engine.Skills);

      MWindow.PopAll();
      MFooter.PvpFooter(footer);
      renderer.PvpFooter = footer;
      MMain.Coregame(renderer.Pane);

      engine.SetRenderer(renderer);
      engine.Start();
    }
  }
}
