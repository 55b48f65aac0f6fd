/*
 * Stays pending until Complete is called; the next tick after that finishes it and starts its
 * children.
 */
using ui.x.iface;

namespace coregame.renderer.maneuver.raw {
    public class CompleteableManeuver : Maneuver, ICompletable {
        private bool _done;
        public void Complete() {
            _done = true;
        }

        protected override bool Execute() {
            return _done;
        }
    }
}
