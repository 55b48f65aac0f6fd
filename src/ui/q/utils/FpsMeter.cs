/*
 * Estimates a rate from the times of the last 180 Tick calls, kept in a ring buffer, and publishes
 * it through Fps. The value is Ticks per second, so it is frames per second when Tick runs once
 * per frame.
 */
using ui.x.prop;
using UnityEngine;
using UnityEngine.UI;

namespace ui.q.utils
{
    public class FpsMeter
    {
        private const int FrameRange = 180;

        public AVar<int> Fps = new AVar<int>(0);

        private double[] _times = new double[FrameRange];
        private int _newest;
        private int _oldest;
        private bool _init;

        public FpsMeter()
        {
        }

        public void Tick()
        {
            if (_init == false)
            {
                _times[_newest] = Time.time;
                _init = true;
                return;
            }

            _newest++;

            if (_newest == FrameRange)
            {
                _newest = 0;
            }

            _times[_newest] = Time.time;

            // Once the buffer has wrapped, each new entry overwrites the oldest, so the window
            // stays at 179 intervals.
            if (_oldest == _newest)
            {
                _oldest++;
                if (_oldest == FrameRange)
                {
                    _oldest = 0;
                }
            }


            // Counts intervals between the indices, wrapping past the end: ticks at 0, 0.1 and 0.2
            // give newest 2, oldest 0, and 2 / 0.2 = 10; newest 5 with oldest 6 gives 5 + 180 − 6
            // = 179.
            var delta = _newest > _oldest
                ? (_newest - _oldest)
                : (_newest + FrameRange - _oldest);
            var time = _times[_newest] - _times[_oldest];
            Fps.Set((int) (delta / time));
        }
    }
}
