namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// Completes after the given number of frames; 0 completes at once.
    /// </summary>
    public class SkipFramesManeuver : Maneuver {
        private int _left;

        public SkipFramesManeuver(int count) {
            _left = count;
        }

        protected override bool Execute() {
            return _left-- <= 0;
        }
    }
}
