/*
 * Static front for the renderer, so game code can build effect chainables without a context.
 * SetRenderer must be called before any other member, and CoreEngine.SetRenderer does this.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.engine.tile;

namespace coregame.engine.ext
{
    public static class Q
    {
        private static IRenderer _renderer;

        public static void SetRenderer(IRenderer renderer)
        {
            _renderer = renderer;
        }

        public static Chainable EmptyChainable()
        {
            return _renderer.Empty();
        }

        /// <summary>
        /// Asks the renderer for a new empty chainable on every read.
        /// </summary>
        public static Chainable Null
        {
            get { return EmptyChainable(); }
        }

        public static Chainable RemoveFog(Tile tile)
        {
            return _renderer.RemoveFog(tile);
        }

        public static Chainable Sound(SoundEffect effect)
        {
            // Sounds have no location, so null is passed.
            return _renderer.ShowEffect(effect, null);
        }

        public static Chainable Ani(string aniKey, Tile location)
        {
            return _renderer.ShowEffect(new AniEffect(aniKey), location);
        }

        public static Chainable Damage(int value, Tile location)
        {
            return _renderer.ShowEffect(new DamageTextEffect(new Damage(value, false, false)), location);
        }
    }
}
