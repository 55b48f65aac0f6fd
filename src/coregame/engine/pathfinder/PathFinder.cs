using System;
using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.pathfinder.alg;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.model.tile;

namespace coregame.engine.pathfinder
{
    /// <summary>
    /// Distances, areas and line of sight on the field of one Context.
    /// </summary>
    public class PathFinder
    {
        /// <summary>
        /// The part of the field the player sees around the hero, in tiles each way. It decides
        /// game logic (a boss waking, a bubble), so it is fixed and not the device's screen.
        /// </summary>
        private const int ScreenHalfWidth = 3;
        private const int ScreenHalfHeight = 5;

        private readonly Context _ctx;

        public PathFinder(Context ctx)
        {
            _ctx = ctx;
        }

        private bool IsWall(int x, int y)
        {
            return _ctx.GetTileOrNullAt(x, y).TerrainType != TerrainType.Sea;
        }

        /// <summary>
        /// Straight-line distance within radius: dx*dx + dy*dy &lt;= r*r.
        /// </summary>
        public bool IsWithinRadiusLinear(Tile a, Tile b, int radius)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            return dx * dx + dy * dy <= radius * radius;
        }

        /// <summary>
        /// In range and, outside PvP, with no wall on the line. MapDb.ClosestAttackable picks its
        /// attack spots by the same rule.
        /// </summary>
        public bool CanXRayAttack(int x0, int y0, int x1, int y1, int radius)
        {
            var dx = x0 - x1;
            var dy = y0 - y1;
            if (dx * dx + dy * dy > radius * radius)
            {
                return false;
            }

            return _ctx.GameMode == GameMode.Pvp || XRay.CanRayAttack(x0, y0, x1, y1, IsWall);
        }

        public bool IsInsideScreenArea(Tile heroTile, Tile other)
        {
            return Math.Abs(heroTile.X - other.X) <= ScreenHalfWidth && Math.Abs(heroTile.Y - other.Y) <= ScreenHalfHeight;
        }

        public List<Tile> GetTilesInRadius(Tile center, int radius)
        {
            return center.Qu.Circle(radius).Tiles();
        }

        public List<Tile> GetTilesForNapalm(Tile center, int radius)
        {
            return center.Qu.Circle(radius).Tiles(t => XRay.CanNapalm(center.X, center.Y, t.X, t.Y, IsWall));
        }

        public double GetLinearDistance(Tile a, Tile b)
        {
            var dx = a.X - b.X;
            var dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }
    }
}
