/*
 * Holds shared render constants: the tile size in pixels, frame rates and animation durations.
 * DamageText builds floating damage, dodge and heal labels as Chainable sequences placed by tile
 * coordinate times TileSize. Easing is a closed set of named curves that map animation progress
 * through a function.
 */
using System;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.renderer.maneuver;
using ui.x.iface;

namespace coregame.renderer
{
    public static class Conf
    {
        public const double HealFps = 12;
        public const double BlastFps = 12;
        public const double DefaultFps = 12;
        
        public static readonly bool ShowTypeId = false;

        /// <summary>
        /// Every tile-to-pixel conversion multiplies by this, so tile (2, 3) starts at pixel (288,
        /// 432).
        /// </summary>
        public static readonly int TileSize = 144;
        
        public static class Duration
        {
            public const double HeroMove = 0.22;
            public const double OpenFog = 0.1;
            public const double SpawnField = 0.3;
            public const double EnemyMove = 0.2;
            public const double Attack = 0.25;
        }
    }

    public static class DamageText
    {
        /// <summary>
        /// Every floating label uses this fade and move time. Damage and heal labels start Dy
        /// pixels above the tile.
        /// </summary>
        private const double Duration = 0.7;
        private const int Dy = 50;

        public static Chainable Damage(IObj parent, Damage damage, Tile tile)
        {
            // A zero-value hit that is not a dodge produces no visuals and no sound.
            if (damage.Value == 0 && !damage.IsDodge)
            {
                return M.Empty();
            }

            if (damage.IsDodge)
            {
                // Dodge text sits at the tile origin without the Dy lift. It scales from 1 to 2
                // while fading, then is destroyed.
                var text = ui.x.Txt.CoreDodge(system.localization.L.Coregame.Dodge, tile.X * Conf.TileSize, tile.Y * Conf.TileSize, 1401);

                return M.Create(parent, text).Fork(M.Lambda(() => system.sound.Audio.CoreEffect("dodge"))).Fork(M.Fade(text, 0, Duration, Easing.Squared)).Fork(M.Scale(text, 1, 2, Duration, null).Then(M.Destroy(text)));
            }
            else
            {
                // Hit text starts Dy above the tile and moves a further 100 px up. A crit changes
                // both the text style and the sound.
                var text = damage.IsCrit ? ui.x.Txt.CoreCritDamage(damage.Value, tile.X * Conf.TileSize, tile.Y * Conf.TileSize - Dy, 1401) : ui.x.Txt.CoreDamage(damage.Value,tile.X * Conf.TileSize, tile.Y * Conf.TileSize - Dy, 1401);
                
                return M.Create(parent, text).Fork(M.Lambda(() => system.sound.Audio.CoreEffect(damage.IsCrit ? "crit" : "sword"))).Fork(M.Fade(text, 0, Duration, Easing.Squared)).Fork(M.Move(text, tile.X * Conf.TileSize, tile.Y * Conf.TileSize - 100 - Dy, Duration).Then(M.Destroy(text)));
            }
        }
        
        public static Chainable Heal(IObj parent, int value, Tile tile)
        {
            var text = ui.x.Txt.CoreHealth(value, (tile.X * Conf.TileSize),(tile.Y * Conf.TileSize - Dy), 1401);

            return M.Create(parent, text).Fork(M.Fade(text, 0, Duration)).Fork(M.Move(text, tile.X * Conf.TileSize, tile.Y * Conf.TileSize - 100 - Dy, Duration).Then(M.Destroy(text)));
        }
    }

    public class Easing
    {
        public static readonly Easing Linear = new Easing(val => val);
        /// <summary>
        /// Folds progress into two bumps that peak at 0.25 and never go negative. For example 0.25
        /// maps to 0.25, 0.4 to 0.1, 0.5 to 0, 0.75 to 0.25 and 1 to 0.
        /// </summary>
        public static readonly Easing InvalidMove = new Easing(val =>
        {
            val = val > 0.5 ? 1 - val : val;
            return val > 0.25 ? 0.5 - val : val;
        });
        public static readonly Easing Squared = new Easing(val => val * val);
        /// <summary>
        /// A half sine from 0 up to 0.5. Because 3.14 is used, an input of 1 gives about 0.0008
        /// rather than exactly 0.
        /// </summary>
        public static readonly Easing Sine = new Easing(val => 0.5 * Math.Sin((val) * 3.14));

        private readonly Func<double, double> _mapper;

        /// <summary>
        /// The constructor is private, so only the four predefined curves exist.
        /// </summary>
        private Easing(Func<double, double> mapper)
        {
            _mapper = mapper;
        }

        public double Map(double input)
        {
            return _mapper(input);
        }
    }
}
