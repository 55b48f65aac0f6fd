using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;

namespace ui.layout.core {
  /// <summary>
  /// The joystick's picture near the bottom of the battle screen, shown while a press lasts: a base
  /// and a knob moved by the press, at most Reach from the centre.
  /// </summary>
  public class Stick {
    const double Reach = 80;
    readonly AVar<bool> _shown = new AVar<bool>(false);
    readonly IObj _knob;
    readonly IObj _root;

    public Stick() {
      _knob = X.ImgFixed("coregame.stick.knob", zIndex: 2);
      _root = X.DivFixed(null, null, Anchor.MiddleBottom, 0, 360, zIndex: 1650)[
        X.Div(_shown)[X.Img("coregame.stick.base")[_knob]]
      ];
    }

    public IObj GetRoot() => _root;

    public void Show() => _shown.Set(true);

    public void Hide() => _shown.Set(false);

    /// <summary>
    /// The press's offset in screen pixels, y up.
    /// </summary>
    public void SetPos(double dx, double dy) {
      var length = System.Math.Sqrt(dx * dx + dy * dy);
      var scale = length > Reach ? Reach / length : 1;
      _knob.X = dx * scale;
      _knob.Y = -dy * scale;
    }
  }
}
