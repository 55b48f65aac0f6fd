namespace coregame.renderer.maneuver.raw {
    /// <summary>
    /// The field's zoom: the normal view or a view zoomed out to Out. It runs as long as the battle
    /// and eases the field to the chosen zoom over Duration.
    /// </summary>
    public class ZoomManeuver : Maneuver {
        private const double Normal = 1, Out = 0.6, Duration = 0.3;
        private readonly FieldController _controller;
        private double _from = Normal, _to = Normal, _current = Normal, _changed;

        public ZoomManeuver(FieldController controller) {
            _controller = controller;
        }

        public void ToggleZoom() {
            Set(_to == Normal ? Out : Normal);
        }

        public void ZoomToNormal() {
            Set(Normal);
        }

        public void ZoomOut() {
            Set(Out);
        }

        private void Set(double zoom) {
            _from = _current;
            _to = zoom;
            _changed = ElapsedTime;
        }

        protected override bool Execute() {
            if (_current != _to) {
                var perc = (ElapsedTime - _changed) / Duration;
                _current = perc >= 1 ? _to : _from + (_to - _from) * perc;
                _controller.SetZoom(_current);
            }
            return false;
        }
    }
}
