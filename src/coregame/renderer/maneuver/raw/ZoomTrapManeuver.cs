using ui.x.iface;

namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// A sprung trap swells to 1.5 times its size and back, in 0.4 s.
    /// </summary>
    public class ZoomTrapManeuver : Maneuver {
        private const double Duration = 0.4;
        private readonly IObj _trap;

        public ZoomTrapManeuver(IObj trap) {
            _trap = trap;
        }

        protected override bool Execute() {
            var perc = ElapsedTime / Duration;
            var scale = perc >= 1 ? 1 : 1 + Easing.Sine.Map(perc);
            _trap.ScaleX = scale;
            _trap.ScaleY = scale;
            return perc >= 1;
        }
    }
}
