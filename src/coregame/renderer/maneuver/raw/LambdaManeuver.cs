/*
 * Runs an action once, in its first tick, then completes so chained maneuvers start in that same
 * tick.
 */
using System;

namespace coregame.renderer.maneuver.raw {
    public class LambdaManeuver : Maneuver {

        private readonly Action _action;
        public LambdaManeuver(Action action) {
            _action = action;
        }
        
        protected override bool Execute()
        {
            _action();
            return true;
        }
    }
}
