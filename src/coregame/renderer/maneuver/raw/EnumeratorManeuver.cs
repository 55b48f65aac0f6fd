/*
 * Runs a subclass iterator one step per tick and completes when the iterator ends; yielded values
 * are ignored.
 */
using System.Collections.Generic;

namespace coregame.renderer.maneuver.raw {
    public abstract class EnumeratorManeuver : Maneuver {

        private IEnumerator<int> _actions;

        protected EnumeratorManeuver() {
        }

        protected abstract IEnumerable<int> Actions();

        /// <summary>
        /// Each activation restarts the sequence from its beginning.
        /// </summary>
        protected override void Init() {
            _actions = Actions().GetEnumerator();
        }

        protected override bool Execute() {
            return !_actions.MoveNext();
        }
    }
}
