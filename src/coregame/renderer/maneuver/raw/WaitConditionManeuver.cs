using System;

namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// Completes at the first tick at which the condition holds.
    /// </summary>
    public class WaitConditionManeuver : Maneuver {
        private readonly Func<bool> _condition;

        public WaitConditionManeuver(Func<bool> condition) {
            _condition = condition;
        }

        protected override bool Execute() {
            return _condition();
        }
    }
}
