using System;
using coregame.engine.input;
using coregame.renderer;
using ui.scene;
using UnityEngine;

namespace ui.layout.core {
  /// <summary>
  /// Turns one held touch or mouse press into a direction, measured from where the press began.
  /// </summary>
  public static class Joystick {
    static Stick _stick;

    public static void Start(Stick stick) {
      Ticker.OnTick += Listen;
      _stick = stick;
    }

    public static void Stop() {
      Ticker.OnTick -= Listen;
      // A press held when the battle ends is forgotten and its stick hidden, so the next battle does
      // not start with it.
      _touched = false;
      CurrentInput = null;
      _stick.Hide();
      _stick = null;
    }

    public static PlayerInput CurrentInput { get; private set; }

    static Vector2 _touchOrigin = new Vector2(0f, 0f);
    static bool _touched;

    static void Listen() {
      // Stopped earlier in the same tick, the ticker still calls Listen once: no press counts then.
      if (_stick == null) return;
      if (!_touched && Input.GetMouseButton(0)) {
        _touched = true;
        _touchOrigin = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        _stick.Show();
        _stick.SetPos(0, 0);
      } else if (_touched && !Input.GetMouseButton(0)) {
        _touched = false;
        CurrentInput = null;
        _stick.Hide();
      } else if (_touched) {
        var dx = Input.mousePosition.x - _touchOrigin.x;
        var dy = Input.mousePosition.y - _touchOrigin.y;
        // The Manhattan distance must reach 70 before a direction counts. For example, dx 40 and
        // dy 20 gives 60, which yields no input.
        if (Math.Abs(dx) + Math.Abs(dy) < 70) CurrentInput = null;
        else if (Mathf.Abs(dx) > Mathf.Abs(dy)) CurrentInput = dx > 0 ? PlayerInput.Right : PlayerInput.Left;
        else CurrentInput = dy > 0 ? PlayerInput.Up : PlayerInput.Down;
        _stick.SetPos(dx, dy);
      }
    }
  }
}
