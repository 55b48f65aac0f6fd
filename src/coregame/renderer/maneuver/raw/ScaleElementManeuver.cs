/*
 * Scales an element uniformly between two given scales over a duration with an easing; unlike the
 * fade and move steps, the starting value is passed in rather than read from the element.
 */
using ui.x.iface;

namespace coregame.renderer.maneuver.raw {
    public class ScaleElementManeuver : Maneuver {

        private readonly double _duration;
        private readonly Easing _easing;

        private readonly IObj _element;
        private readonly double _to;
        private double _from;

        public ScaleElementManeuver(IObj element, double fromScale, double toScale, double duration = -1, Easing easing = null) {
            _element = element;
            _duration = duration;
            _from = fromScale;
            _to = toScale;
            _easing = easing ?? Easing.Linear;
        }

        protected override void Init() {
            // Sets both axes to the eased start value as soon as the maneuver activates.
            _element.ScaleX = _from + (_to - _from) * _easing.Map(0);
            _element.ScaleY = _from + (_to - _from) * _easing.Map(0);
        }

        protected override bool Execute() {
            // Linear from 0.5 to 1 over 0.2 s gives scale 0.75 after 0.1 s.
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;
            _element.ScaleX = _from + (_to - _from) * _easing.Map(perc);
            _element.ScaleY = _from + (_to - _from) * _easing.Map(perc);
            return completed;
        }
    }
}
