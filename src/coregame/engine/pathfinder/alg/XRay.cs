using System;

namespace coregame.engine.pathfinder.alg
{
    /// <summary>
    /// Line of sight over the grid: walks the straight line between two tile centres (Bresenham)
    /// and fails on a wall in between.
    /// </summary>
    public static class XRay
    {
        /// <summary>
        /// A shot or blow: only the tiles strictly between the two ends must be open.
        /// </summary>
        public static bool CanRayAttack(int x0, int y0, int x1, int y1, Func<int, int, bool> isWall)
        {
            var dx = Math.Abs(x1 - x0);
            var dy = -Math.Abs(y1 - y0);
            var sx = x0 < x1 ? 1 : -1;
            var sy = y0 < y1 ? 1 : -1;
            var err = dx + dy;
            var x = x0;
            var y = y0;
            while (x != x1 || y != y1)
            {
                var e2 = 2 * err;
                if (e2 >= dy)
                {
                    err += dy;
                    x += sx;
                }

                if (e2 <= dx)
                {
                    err += dx;
                    y += sy;
                }

                if ((x != x1 || y != y1) && isWall(x, y))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Fire: the line must be open and the far tile must not be a wall itself.
        /// </summary>
        public static bool CanNapalm(int x0, int y0, int x1, int y1, Func<int, int, bool> isWall)
        {
            return !isWall(x1, y1) && CanRayAttack(x0, y0, x1, y1, isWall);
        }
    }
}
