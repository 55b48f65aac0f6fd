/*
 * Finishes on its first tick, passing control straight to its children.
 */
namespace coregame.renderer.maneuver.raw {
    public class EmptyManeuver : Maneuver {

        public EmptyManeuver() {
        }

        protected override bool Execute() {
            return true;
        }
    }
}
