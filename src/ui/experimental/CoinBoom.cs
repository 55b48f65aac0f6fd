/*
 * Animates a set of sprites that cycle through frames and bounce, driven by the UI ticker. Start
 * creates the entries with a random x and random phases, puts their images in one container added
 * to UiRoot, and hooks Update. Each tick passes Time.time to every Entry, which works out its
 * frame and height from that time alone.
 */
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine;
using Time = UnityEngine.Time;

namespace ui.experimental
{
    public class CoinBoom
    {
        private Entry[] _data;

        public CoinBoom()
        {
        }

        /// <summary>
        /// Each Start replaces the tick handler of the one before; Stop removes it.
        /// </summary>
        public void Start(int amount)
        {
            ui.scene.Ticker.OnTick -= Update;
            ui.scene.Ticker.OnTick += Update;
            _data = new Entry[amount];
            var t = Time.time;
            for (int i = 0; i < amount; i++)
            {
                _data[i] = new Entry(Rnd(-300, 300), Rnd(0, 1), Rnd(0, 2), t);
            }

            IObj c = X.Div(U.Parent, U.Parent, 0, 0, 0, 0, null, 1, 1, 1000, null);
            UiRoot.Add(c);
            foreach (Entry e in _data)
            {
                c.Add(e.Img);
            }
        }

        public void Stop()
        {
            ui.scene.Ticker.OnTick -= Update;
        }

        public void Update()
        {
            var t = Time.time;
            foreach (var e in _data)
            {
                e.Update(t);
            }
        }

        private double Rnd(double min, double max)
        {
            return min + (max - min) * Random.value;
        }
    }

    public class Entry
    {
        public IObj Img;
        public AVar<string> AssetKey;
        private double x, y;
        private double _framePhase;
        private double _bouncePhase;

        public Entry(double x, double framePhase, double bouncePhase, double t)
        {
            // AssetKey is assigned inside the call, so the image is built on the same AVar that
            // Update later sets.
            Img = X.ImgFixed(
                AssetKey = new AVar<string>("ani.armor"),
                x: x
            );

            _framePhase = framePhase;
            _bouncePhase = bouncePhase;
            Update(t);
        }

        public void Update(double t)
        {
            // Six frames per second, offset by the phase: phase 0.5 at t = 1.2 gives 10 % 6 = 4,
            // so key ani.bullet_4. The cache starts at -1, so the first call always sets a key.
            int ix = (int) ((_framePhase + t) * 6) % 6;
            if (ix != _ixCache)
            {
                AssetKey.Set(ix == 0 ? "ani.bullet" : "ani.bullet_" + ix);
                _ixCache = ix;
            }

            double f = ((t + _bouncePhase) % 2) / 2;
            // The parabola 4f(1 − f) runs over a 2-second cycle, 0 at the ends and 1 mid-cycle.
            // With t + phase = 2.5, f = 0.25, a = 0.75 and Y = 400 − 600 = −200.
            double a = -4 * f * f + 4 * f;
            Img.Y = 400 - a * 800;
        }

        private int _ixCache = -1;
    }
}
