/*
 * Pans the field controller's center from its position at activation to a target point,
 * interpolating with an easing over a duration and calling SetCenter each tick.
 */
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer.maneuver.raw {
    public class MoveCenterManeuver : Maneuver {
        private readonly double _duration;
        private readonly Easing _easing;

        private readonly FieldController _controller;
        private readonly Vector2 _to;
        private Vector2 _from;

        public MoveCenterManeuver(FieldController controller, double x1, double y1, double duration = -1, Easing easing = null) {
            _controller = controller;
            _duration = duration;
            _to = new Vector2((float) x1, (float) y1);
            _easing = easing ?? Easing.Linear;
        }


        protected override void Init() {
            // Captured at activation so the pan continues from wherever earlier steps left the
            // view.
            _from = new Vector2((float) _controller.X, (float) _controller.Y);
        }

        protected override bool Execute() {
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;
            // Linear from (0, 0) to (100, 40) over 1 s: half a second in, the center is (50, 20).
            MoveTo(Vector2.Lerp(_from, _to, (float) _easing.Map(perc)));
            return completed;
        }

        private void MoveTo(Vector2 target) {
            _controller.SetCenter(target.x, target.y);
        }
    }
}
