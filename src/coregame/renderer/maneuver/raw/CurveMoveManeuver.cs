/*
 * Moves an element along any path: each tick the elapsed fraction of the duration, clamped to 1,
 * is fed to the two mapping functions, which return absolute X and Y.
 */
using System;
using ui.x.iface;
using UnityEngine;

namespace coregame.renderer.maneuver.raw {
    public class CurveMoveManeuver : Maneuver {

        private readonly double _duration;
        private readonly Func<double, double> _xMap;
        private readonly Func<double, double> _yMap;

        private readonly IObj _element;
        private Vector2 _from;

        public CurveMoveManeuver(IObj element, double duration, Func<double, double> xMap, Func<double, double> yMap) {
            _element = element;
            _duration = duration;
            _xMap = xMap;
            _yMap = yMap;
        }

        protected override bool Execute() {
            // A duration of zero or less jumps straight to xMap(1) and yMap(1); with duration 2,
            // half a second in gives 0.25.
            var perc = _duration <= 0 ? 1f : ElapsedTime / _duration;
            var completed = perc >= 1;
            if (perc > 1) perc = 1;
            _element.X = _xMap(perc);
            _element.Y = _yMap(perc);
            return completed;
        }
    }
}
