/*
 * Extension predicates on tiles. The terrain and step checks go through MapManager. The radius and
 * line-of-fire checks go through the path finder of Context.Instance, so they need a constructed
 * context. The first three return false for a null tile.
 */
using System;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.tile;

namespace coregame.engine.clinq
{
    public static class TileExt
    {
        /// <summary>
        /// True only for a non-null sea tile that MapManager.IsClear also accepts.
        /// </summary>
        public static Boolean Clear(this Tile tile)
        {
            return tile != null && tile.TerrainType == model.tile.TerrainType.Sea && MapManager.IsClear(tile);
        }

        public static Boolean Sea(this Tile tile)
        {
            return tile != null && tile.TerrainType == model.tile.TerrainType.Sea;
        }

        public static Boolean CanStep(this Tile tile)
        {
            return tile != null && MapManager.CanStep(tile);
        }

        public static Boolean InRadius(this Tile tile, Tile target, int radius)
        {        
            return Context.Instance.PathFinder.IsWithinRadiusLinear(tile, target, radius);
        }

        public static Boolean CanXRayAttack(this Tile tile, Tile target, int radius)
        {
            return Context.Instance.PathFinder.CanXRayAttack(tile.X, tile.Y, target.X, target.Y, radius);
        }
    }
}
