/*
 * Destroys the element on its first tick and completes immediately, letting chained steps run in
 * that same tick.
 */
using ui.x.iface;
using ui.x.support;

namespace coregame.renderer.maneuver.raw {
    public class RemoveElementManeuver : Maneuver {
        
        private readonly IObj _element;
        public RemoveElementManeuver(IObj element) {
            _element = element;
        }

        protected override bool Execute(){
            _element.Destroy();
            return true;
        }

    }
}
