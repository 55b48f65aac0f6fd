/*
 * Schedules one timed piece of a larger animation: Tick with the shared elapsed time runs init
 * once at start, update with a 0 to 1 progress until end, then finalize once, and returns true
 * from then on.
 */
using System;

namespace coregame.renderer.maneuver.raw.helpers {
    public class AniHelper {
        private int _state;
        private Action _init;
        private Action _finalize;
        private Action<double> _update;
        private double _start;
        private double _end;
        public AniHelper(Action init, Action<double> update, Action finalize,  double start, double end) {
            _init = init;
            _finalize = finalize;
            _update = update;
            _start = start;
            _end = end;
        }

        public bool Tick(double time) {
            if (_state == 0 && time >= _start) {
                _init();
                _state = 1;
            }
            if (_state == 1) {
                if (time < _end) {
                    // Start 2, end 2.5, time 2.25 gives 0.5; a jump past end calls init and
                    // finalize with no update between them.
                    _update((time - _start) / (_end - _start));
                } else {
                    _finalize();
                    _state = 2;
                }
            }

            return _state == 2;
        }
    }
}
