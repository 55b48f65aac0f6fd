/*
 * Adds the target element to the parent on its first tick and completes immediately, so chained
 * steps see the element already attached.
 */
using ui.x.iface;

namespace coregame.renderer.maneuver.raw {
    public class CreateElementManeuver : Maneuver {

        private readonly IObj _parent;
        private readonly IObj _target;
        public CreateElementManeuver(IObj parent, IObj target) {
            _parent = parent;
            _target = target;
        }

        protected override bool Execute()
        {
            _parent.Add(_target);
            return true;
        }
    }
}
