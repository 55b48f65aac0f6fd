namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// Completes once the duration has passed on the battle clock.
    /// </summary>
    public class WaitManeuver : Maneuver {
        private readonly double _duration;

        public WaitManeuver(double duration) {
            _duration = duration;
        }

        protected override bool Execute() {
            return ElapsedTime >= _duration;
        }
    }
}
