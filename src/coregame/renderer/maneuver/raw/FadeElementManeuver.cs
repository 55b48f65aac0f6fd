/*
 * Fades an element's opacity from its value at activation to a target over a duration, shaped by
 * an easing.
 */
using ui.x.iface;

namespace coregame.renderer.maneuver.raw {
    public class FadeElementManeuver : Maneuver {

        private readonly double _duration;
        private readonly Easing _easing;

        private readonly IObj _element;
        private readonly double _to;
        private double _from;

        public FadeElementManeuver(IObj element, double toOpacity, double duration = -1, Easing easing = null) {
            _element = element;
            _duration = duration;
            _to = toOpacity;
            _easing = easing ?? Easing.Linear;
        }

        protected override void Init() {
            // Read at activation, not construction, so the fade starts from whatever earlier
            // chained steps left.
            _from = _element.Opacity;
        }

        protected override bool Execute() {
            // Linear from 1 to 0 over 0.5 s gives 0.5 after 0.25 s; a duration of zero or less
            // sets the target at once.
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;
            _element.Opacity = _from + (_to - _from) * _easing.Map(perc);
            return completed;
        }
    }

}
