using System;
using UnityEngine;

namespace ui.q.helpers
{
    /// <summary>
    /// 2-D transform: position, scale and turn, in interface units with y growing downward. A positive
    /// angle (degrees) turns counter-clockwise on screen, as the engine's z rotation does. Angle and
    /// scale are also kept as plain sums and products, so they can be read back as set.
    /// </summary>
    public class Mx
    {
        private double _a = 1, _b, _c, _d = 1, _tx, _ty, _angle, _sx = 1, _sy = 1;
        private readonly double[] _pos = new double[2];

        public void Of(double x, double y, double sx, double sy, double angle)
        {
            var r = angle * Math.PI / 180;
            var cos = Math.Cos(r);
            var sin = Math.Sin(r);
            _a = cos * sx;
            _b = -sin * sx;
            _c = sin * sy;
            _d = cos * sy;
            _tx = x;
            _ty = y;
            _angle = angle;
            _sx = sx;
            _sy = sy;
        }

        /// <summary>result = parent applied after this: a point in this frame lands in the parent's.</summary>
        public void MulTo(Mx p, Mx result)
        {
            double a = p._a * _a + p._c * _b, b = p._b * _a + p._d * _b;
            double c = p._a * _c + p._c * _d, d = p._b * _c + p._d * _d;
            double tx = p._a * _tx + p._c * _ty + p._tx, ty = p._b * _tx + p._d * _ty + p._ty;
            result._a = a;
            result._b = b;
            result._c = c;
            result._d = d;
            result._tx = tx;
            result._ty = ty;
            result._angle = p._angle + _angle;
            result._sx = p._sx * _sx;
            result._sy = p._sy * _sy;
        }

        /// <summary>The same array on every call: [0] is x, [1] is y.</summary>
        public double[] GetPos()
        {
            _pos[0] = _tx;
            _pos[1] = _ty;
            return _pos;
        }

        /// <summary>Position in engine units (scaled, y up), as the engine's localPosition takes it.</summary>
        public Vector3 GetPosCached(double scale)
        {
            return new Vector3((float)(_tx * scale), (float)(-_ty * scale), 0f);
        }

        public Vector3 GetScale()
        {
            return new Vector3((float)_sx, (float)_sy, 1f);
        }

        public double GetAngle()
        {
            return _angle;
        }

        public double X()
        {
            return _tx;
        }

        public double Y()
        {
            return _ty;
        }
    }
}
