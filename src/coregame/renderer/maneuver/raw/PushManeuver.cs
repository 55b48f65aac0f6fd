/*
 * Moves an element toward a target along a swaying path: the offset from the target shrinks with
 * eased progress while its direction wobbles around the straight-line angle measured at
 * activation.
 */
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer.maneuver.raw {
    public class PushManeuver : Maneuver {

        private readonly IObj _element;
        private readonly double _duration;
        private readonly Easing _easing;
        private double _alpha;

        private double _x1;
        private double _y1;
        private double _r;

        private double _swayFrequency;

        public PushManeuver(IObj element, double x1, double y1, double duration = -1, Easing easing = null) {
            _element = element;
            _duration = duration;
            _x1 = x1;
            _y1 = y1;
            // Each push gets its own wobble rate between 5 and 10, since Random.value lies in [0,
            // 1].
            _swayFrequency = 5f + 5f * Random.value;
            _easing = easing ?? Easing.Linear;
        }

        protected override void Init() {
            var dx = _x1 - _element.X;
            var dy = _y1 - _element.Y;
            _r = System.Math.Sqrt(dx * dx + dy * dy);
            _alpha = System.Math.Atan2(dy, dx);
        }

        protected override bool Execute() {
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;

            var remaining = 1f - _easing.Map(perc);
            
            // The direction swings up to 0.3 radians either side of the original angle; when
            // remaining reaches 0 the element sits exactly on the target whatever the angle.
            var angle = _alpha + 0.3 * System.Math.Sin((1f - remaining) * _swayFrequency);
            _element.X = _x1 - _r * remaining * System.Math.Cos(angle);
            _element.Y = _y1 - _r * remaining  * System.Math.Sin(angle);

            return completed;
        }
    }

}
