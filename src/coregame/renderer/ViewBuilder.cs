/*
 * Creates view objects whose positions or sizes are given in tiles, converting them to pixels with
 * Conf.TileSize. The animation helpers differ only in loop mode and default z-index.
 */
using coregame.engine;
using coregame.engine.support;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;
using ui.x.prop;
using system.sound;
using system.localization;

namespace coregame.renderer
{
    public static class ViewBuilder
    {
        /// <summary>
        /// Size in tiles: (5, 7) gives a 720 × 1008 container.
        /// </summary>
        public static IObj DivTiled(double x, double y)
        {
            var w = x * Conf.TileSize;
            var h = y * Conf.TileSize;

            return X.DivFixed(w: w, h: h, sx: 1);
        }
        
        public static IImg ImgTiled(string assetKey, double x, double y, int zIndex)
        {
            return X.ImgFixed(assetKey, x: x * Conf.TileSize, y: y * Conf.TileSize, zIndex: zIndex);
        }

        /// <summary>
        /// An anchored image, with no tile conversion.
        /// </summary>
        public static IObj ImgAnchored(string assetKey, Anchor anchor, int zIndex)
        {
            return X.ImgFixed(assetKey, anchor: anchor, zIndex: zIndex);
        }
        
        public static IObj AttrText(Prop<L> text, int zIndex)
        {
            return Txt.CoreAttr(text, zIndex);
        }

        public static IObj TypeIdText(string text, int zIndex)
        {
            return Txt.CoreDamage(L.Fixed(text), 0, 0, zIndex);
        }
        
        /// <summary>
        /// Plays once (SingleLoop) and takes X's default z-index.
        /// </summary>
        public static IObj Ani(string assetKey, double fps, double tileX, double tileY, double angle = 0)
        {
            return X.AniFixed(assetKey, new AniConfig(fps, AniMode.SingleLoop), x: tileX * Conf.TileSize, y: tileY * Conf.TileSize, angle: angle);
        }
        
        /// <summary>
        /// Loops indefinitely. The default z 1400 sits just below the 1401 used for damage text.
        /// </summary>
        public static IObj AniInfinite(string assetKey, double fps, double x, double y, int z = 1400)
        {
            return X.AniFixed(assetKey, new AniConfig(fps, AniMode.Infinite), x: x * Conf.TileSize, y: y * Conf.TileSize, zIndex: z);
        }

        /// <summary>
        /// Same as AniInfinite but with the SingleLoopWait mode.
        /// </summary>
        public static IObj AniLoopAndWait(string assetKey, double fps, double x, double y, int z = 1400)
        {
            return X.AniFixed(assetKey, new AniConfig(fps, AniMode.SingleLoopWait), x: x * Conf.TileSize, y: y * Conf.TileSize, zIndex: z);
        }
    }
}
