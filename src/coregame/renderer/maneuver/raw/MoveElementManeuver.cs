/*
 * Moves an element in a straight line from its position at activation to a fixed target with eased
 * progress; a duration of zero or less places it on the target in the first tick.
 */
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer.maneuver.raw {
    public class MoveElementManeuver : Maneuver {

        private readonly double _duration;
        private readonly Easing _easing;

        private readonly IObj _element;
        private readonly Vector2 _to;
        private Vector2 _from;

        public MoveElementManeuver(IObj element, double x1, double y1, double duration = -1, Easing easing = null) {
            _element = element;
            _duration = duration;
            _to = new Vector2((float) x1, (float) y1);
            _easing = easing ?? Easing.Linear;
        }


        protected override void Init() {
            // Read here rather than in the constructor so a move chained after another starts
            // where that one ended.
            _from = new Vector2((float) _element.X, (float) _element.Y);
        }

        protected override bool Execute() {
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;
            MoveTo(Vector2.Lerp(_from, _to, (float) _easing.Map(perc)));
            return completed;
        }

        private void MoveTo(Vector2 target) {
            _element.X = target.x;
            _element.Y = target.y;
        }
    }
}
