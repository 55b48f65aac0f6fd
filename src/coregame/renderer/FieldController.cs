/*
 * Places the field root so that a requested centre point is shown. It clamps the centre so the
 * field's edges stay within the viewport, and centres the whole field on an axis where it is
 * smaller than the screen. The pads are half the screen size in UI units; the vertical one is
 * reduced by 128 and by safe-area insets. SetZoom scales the zoom pane and reapplies the stored
 * centre.
 */
using ui.q.types;
using ui.resolution;
using ui.x;
using ui.x.iface;
using ui.x.support;

using U = ui.x.support.U;

namespace coregame.renderer
{
    public class FieldController
    {
        private readonly IObj _root;
        private readonly IObj _zoomPane;

        private readonly double _fieldW;
        private readonly double _fieldH;
        private readonly double _padX = UnityEngine.Screen.width / Ui.Scale / 2;
        private readonly double _padY = UnityEngine.Screen.height / Ui.Scale / 2 - 128;
        /// <summary>
        /// With TileSize 144 this is 72 + 12 = 84.
        /// </summary>
        private readonly double _shift = Conf.TileSize / 2 + 12;
        private readonly double _dy = 32;

        private double _zoom = 1.0;

        public FieldController(IObj root, IObj zoomPane, int fieldW, int fieldH)
        {
            _root = root;
            _zoomPane = zoomPane;

            // Field size in pixels plus a 24 px margin, so 5 tiles give 744.
            _fieldW = fieldW * Conf.TileSize + 24;
            _fieldH = fieldH * Conf.TileSize + 24;
            
            // On screens with cutouts, half of the combined top and bottom insets is taken off the
            // vertical pad.
            if (UnityEngine.Screen.height != UnityEngine.Screen.safeArea.height)
            {
                var top = U.FromReal(UnityEngine.Screen.height - UnityEngine.Screen.safeArea.yMax);
                var bottom = U.FromReal(UnityEngine.Screen.safeArea.yMin);

                _padY -= (top + bottom) / 2.0;
            }
        }

        public double X { get; private set; }
        public double Y { get; private set; }

        public void SetZoom(double value)
        { 
            _zoom = value;

            _zoomPane.ScaleX = value;
            _zoomPane.ScaleY = value;

            // Reapplies the stored centre so the clamping uses the new zoom.
            SetCenter(X, Y);
        }

        public void SetCenter(double x, double y)
        {
            X = x;
            Y = y;

            double x1;

            var worldWidth = _fieldW * _zoom;

            // When the zoomed field is narrower than the viewport, the requested X is ignored and
            // the field is centred.
            if (worldWidth < _padX * 2)
            {
                x1 = _fieldW / 2 - _shift;
            }
            else
            {
                // For example, with _fieldW 744, _padX 300 and zoom 1, X is clamped to [216, 360],
                // so a request of 500 becomes 360.
                var background_l = _padX / _zoom - _shift;
                var background_r = _fieldW - _shift - _padX / _zoom;

                x1 = X;

                if (x1 < background_l) x1 = background_l;
                if (x1 > background_r) x1 = background_r;
            }

            double y1;

            var worldHeight = _fieldH * _zoom;

            if (worldHeight < _padY * 2)
            {
                y1 = _fieldH/ 2 - _shift + _dy / _zoom;
            }
            else
            {
                var background_t = _padY / _zoom - _shift;
                var background_b = _fieldH - _shift - _padY / _zoom;

                y1 = Y;

                if (y1 < background_t) y1 = background_t;
                if (y1 > background_b) y1 = background_b;

                // Both vertical branches add _dy, divided by zoom.
                y1 += _dy / _zoom;
            }

            // The root is moved by the negative centre.
            _root.X = -x1;
            _root.Y = -y1;
        }
    }
}
