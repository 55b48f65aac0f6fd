/*
 * Keeps the map's per-tile state on a w×h grid, with tile id x + y*w: the objects on each tile, a
 * step-lock counter, wall flags, per-type object lists and two team lists. Put, Drop, TileStepCnt
 * and the Storage methods keep these structures in step, and the query methods read them. Query
 * and QueryTiles scan a team list, a clamped bounding box around an origin, or the per-type lists,
 * and pass each match to a caller's handler. ClosestAttackable runs a breadth-first search over
 * the four-neighbour table. MultyCellSpawn runs a depth-first chain search. Both reuse the scratch
 * arrays _wave, _waveTgts and _q and clear them on entry, so nothing from one call carries into
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.pathfinder.alg;
using coregame.engine.support;
using coregame.engine.tile;
using JetBrains.Annotations;
using utils.lang;

// ReSharper disable InconsistentNaming
namespace coregame.engine.mapobject
{
    public class MapDb
    {
        /// <summary>
        /// One object list per tile id, filled by Put and emptied by Drop.
        /// </summary>
        private readonly List<MapObject>[] _map;
        private readonly int _w, _h, _size;
        /// <summary>
        /// Counts the reasons a tile cannot be entered: each SetTileWall(true) and each
        /// non-steppable object adds one. CanStep requires exactly zero.
        /// </summary>
        private readonly int[] _locks;
        /// <summary>
        /// Wall flags that the ray checks read through their cell callbacks, indexed cx + cy*_w.
        /// </summary>
        private readonly bool[] _walls;
        private readonly Tile[] _tiles;
        /// <summary>
        /// For each tile id, the ids of its neighbours at x-1, y-1, x+1 and y+1 in slots 0 to 3, or
        /// -1 where that neighbour would fall off the grid.
        /// </summary>
        private readonly int[,] _nav;
        /// <summary>
        /// Scratch marks per tile. ClosestAttackable uses 1 for visited. MultyCellSpawn uses -1 for
        /// locked, 0 for free and 1 for on the current chain.
        /// </summary>
        private readonly int[] _wave;
        /// <summary>
        /// During ClosestAttackable, the target whose attack range a visited tile was reached from.
        /// </summary>
        private readonly object[] _waveTgts;
        /// <summary>
        /// Breadth-first queue sized to the grid; a tile is marked before it is enqueued and never
        /// enqueued twice, so the queue cannot overflow.
        /// </summary>
        private readonly int[] _q;
        /// <summary>
        /// Objects grouped by their type, used by Query when there is neither a team filter nor an
        /// origin.
        /// </summary>
        private readonly Dictionary<MapObjectType, List<MapObject>> _cacheByType = new Dictionary<MapObjectType, List<MapObject>>();
        /// <summary>
        /// Team lists: storage id 1 selects _storage1 and any other id selects _storage2.
        /// </summary>
        private readonly List<MapObject> _storage1 = new List<MapObject>();
        private readonly List<MapObject> _storage2 = new List<MapObject>();

        public MapDb(int w, int h)
        {
            _w = w;
            _h = h;
            var size = w * h;
            _size = size;
            _map = new List<MapObject>[size];
            for (var i = 0; i < size; i++)
            {
                _map[i] = new List<MapObject>();
            }

            _locks = new int[size];
            _walls = new bool[size];
            _wave = new int[size];
            _waveTgts = new object[size];
            _q = new int[size];
            _nav = new int[size, 4];
            for (var x = 0; x < w; x++)
            {
                for (var y = 0; y < h; y++)
                {
                    // Example with w=5: tile (2,3) has id 17, and its neighbours are 16, 12, 18
                    // and 22. At x=0 the left slot holds -1.
                    var id = x + y * w;
                    _nav[id, 0] = x == 0 ? -1 : id - 1;
                    _nav[id, 1] = y == 0 ? -1 : id - w;
                    _nav[id, 2] = x == w - 1 ? -1 : id + 1;
                    _nav[id, 3] = y == h - 1 ? -1 : id + w;
                }
            }

            _tiles = new Tile[size];
        }

        public void SetTile(int ix, Tile tile)
        {
            _tiles[ix] = tile;
        }

        /// <summary>
        /// The lock count moves by one per call while the wall flag is simply overwritten, so two
        /// true calls need two false calls before CanStep returns true again.
        /// </summary>
        public void SetTileWall(int id, bool wall)
        {
            if (wall)
            {
                _locks[id]++;
            }
            else
            {
                _locks[id]--;
            }

            _walls[id] = wall;
        }

        /// <summary>
        /// Adds the object to its type list and to the tile list. MapManager.Add refuses an object
        /// already on the map; Put itself would list a duplicate twice.
        /// </summary>
        public void Put(MapObject obj, int tileId)
        {
            var byType = obj.GetMapObjectType();
            if (!_cacheByType.ContainsKey(byType))
            {
                _cacheByType[byType] = new List<MapObject>();
            }

            _cacheByType[byType].Add(obj);
            _map[tileId].Add(obj);
        }

        /// <summary>
        /// Finds the tile list through obj.Location, so Location must still point at the tile given
        /// to Put.
        /// </summary>
        public void Drop(MapObject obj)
        {
            _map[obj.Location.TileId].Remove(obj);
            _cacheByType[obj.GetMapObjectType()].Remove(obj);
        }

        /// <summary>
        /// MapManager passes +1 when an object becomes non-steppable and -1 when it stops being so
        /// or leaves the map.
        /// </summary>
        public void TileStepCnt(int tileId, int delta)
        {
            _locks[tileId] += delta;
        }

        public void StorageAdd(MapObject obj, int storageId)
        {
            (storageId == 1 ? _storage1 : _storage2).Add(obj);
        }

        public void StorageRemove(MapObject obj, int storageId)
        {
            (storageId == 1 ? _storage1 : _storage2).Remove(obj);
        }

        public bool CanStep(int tileId)
        {
            return _locks[tileId] == 0;
        }

        /// <summary>
        /// Any object, including a steppable one, makes the tile not clear, unlike CanStep, which
        /// only looks at locks.
        /// </summary>
        public bool IsClear(int tileId)
        {
            return _map[tileId].Count == 0;
        }


        /// <summary>
        /// Passes each tile of the query's area to the handler, with no early stop. An origin is
        /// required. The object shape or a zero radius yields only the origin tile. Otherwise the
        /// clamped square around the origin is scanned and filtered by shape. Example: origin
        /// (0,0), radius 2, round shape: the box is x 0..2, y 0..2; (2,0) gives 4 ≤ 4 and is kept,
        /// while (2,1) gives 5 &gt; 4 and is skipped.
        /// </summary>
        public void QueryTiles<T>(CQuery<T> query, Action<Tile> handler) where T : MapObject
        {
            if (query._origin == null)
            {
                throw new InvalidOperationException();
            }

            if (query._shape == MapObjectSearch.S_OBJECT || query._radius == 0)
            {
                handler(query._origin);
                return;
            }

            // Line of sight for the napalm shape is only checked outside Pvp mode.
            var isPve = Context.Instance.GameMode != GameMode.Pvp;

            var x0 = query._origin.X;
            var y0 = query._origin.Y;

            var x0m = x0 - query._radius;
            if (x0m < 0)
            {
                x0m = 0;
            }

            var x0x = x0 + query._radius;
            if (x0x >= _w)
            {
                x0x = _w - 1;
            }

            var y0m = y0 - query._radius;
            if (y0m < 0)
            {
                y0m = 0;
            }

            var y0x = y0 + query._radius;
            if (y0x >= _h)
            {
                y0x = _h - 1;
            }

            var sh = query._shape;
            var qr2 = query._radius * query._radius;

            for (var x1 = x0m; x1 <= x0x; x1++)
            {
                for (var y1 = y0m; y1 <= y0x; y1++)
                {
                    // Round and napalm shapes keep tiles within the circle of squared radius; the
                    // square shape keeps the whole clamped box.
                    if (sh != MapObjectSearch.S_SQUARE && (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) > qr2)
                    {
                        continue;
                    }

                    // The ray runs from the origin to this tile, so each tile keeps its own line
                    // of sight.
                    if (sh == MapObjectSearch.S_NAPALM && isPve &&
                        !XRay.CanRayAttack(x0, y0, x1, y1, (cx, cy) => _walls[cx + cy * _w]))
                    {
                        continue;
                    }

                    // Returns the Tile stored by SetTile for this id, which is null if none was
                    // set.
                    handler(_tiles[x1 + y1 * _w]);
                }
            }
        }

        /// <summary>
        /// Finds which target the unit at src should go for and its first step. Every tile within
        /// radius of a target (and in its line of sight outside Pvp) becomes a seed owned by that
        /// target. A breadth-first search then spreads from the seeds through unlocked tiles until
        /// it touches src. The result pairs the owning target with the neighbour of src the search
        /// arrived from, or with src itself if src is already a seed. Example: src (0,0), one
        /// target at (3,0), radius 1, no locks: seed (2,0) reaches (1,0), whose neighbour is src,
        /// so the step is (1,0).
        /// </summary>
        public Pair<T, Tile> ClosestAttackable<T>(CQuery<T> query, Tile src, int radius, Func<T, int> extraMaxBy = null)
            where T : MapObject
        {
            var targets = query.ToList();
            if (extraMaxBy != null)
            {
                // Sorting by descending score lets higher-scored targets claim shared seed tiles
                // first, so they win ties in distance.
                targets = targets.OrderByDescending(extraMaxBy).ToList();
            }

            var isPve = Context.Instance.GameMode != GameMode.Pvp;

            Array.Clear(_wave, 0, _size);
            Array.Clear(_waveTgts, 0, _size);

            var p1 = 0;
            var p2 = 0;
            var qr2 = radius * radius;
            var src_tileId = src.TileId;
            for (var i = 0; i < targets.Count; i++)
            {
                var cL = targets[i].Location;
                var c_tileId = cL.TileId;
                var c_x = cL.X;
                var c_y = cL.Y;
                var x0 = c_x - radius;
                if (x0 < 0)
                {
                    x0 = 0;
                }

                var x1 = c_x + radius;
                if (x1 >= _w)
                {
                    x1 = _w - 1;
                }

                var y0 = c_y - radius;
                if (y0 < 0)
                {
                    y0 = 0;
                }

                var y1 = c_y + radius;
                if (y1 >= _h)
                {
                    y1 = _h - 1;
                }

                for (var x = x0; x <= x1; x++)
                {
                    for (var y = y0; y <= y1; y++)
                    {
                        var c = x + y * _w;
                        // A tile already claimed by an earlier target keeps that owner.
                        if (_wave[c] == 1)
                        {
                            continue;
                        }

                        var r2 = (c_x - x) * (c_x - x) + (c_y - y) * (c_y - y);
                        if (r2 > qr2)
                        {
                            continue;
                        }

                        // The ray runs from the candidate tile to the target, and this check is
                        // skipped in Pvp mode.
                        if (isPve && !XRay.CanRayAttack(x, y, c_x, c_y, (cx, cy) => _walls[cx + cy * _w]))
                        {
                            continue;
                        }

                        // src already has range and sight on this target, so no move is needed and
                        // src is returned as the tile.
                        if (c == src_tileId)
                        {
                            return new Pair<T, Tile>(targets[i], src);
                        }

                        _wave[c] = 1;
                        _waveTgts[c] = targets[i];

                        // Locked tiles are marked so they are not revisited but are not expanded.
                        // The target's own tile is the exception, since the target may be the one
                        // locking it.
                        if (_locks[c] != 0 && c != c_tileId)
                        {
                            continue;
                        }

                        _q[p2++] = c;
                    }
                }
            }

            // FIFO order means the first time src is touched is along a shortest step count from
            // some seed.
            while (p2 > p1)
            {
                var c = _q[p1++];
                for (var i = 0; i < 4; i++)
                {
                    var c1 = _nav[c, i];
                    if (c1 == -1 || _wave[c1] == 1)
                    {
                        continue;
                    }

                    // src is checked before its lock, so the search can end at src even if its own
                    // tile is locked.
                    if (c1 == src_tileId)
                    {
                        return new Pair<T, Tile>((T) _waveTgts[c], _tiles[c]);
                    }

                    _wave[c1] = 1;
                    // The neighbour inherits the owning target from the tile it was reached from.
                    _waveTgts[c1] = _waveTgts[c];

                    if (_locks[c1] != 0)
                    {
                        continue;
                    }

                    _q[p2++] = c1;
                }
            }

            // No seed could reach src through unlocked tiles.
            return new Pair<T, Tile>(null, null);
        }

        /// <summary>
        /// Looks for length unlocked tiles forming a four-connected chain, each next to the
        /// previous. Start tiles are tried from nearest to farthest from desiredLocation by squared
        /// distance. Tiles are returned in chain order, or null if no chain fits. With length 1 the
        /// nearest free tile is returned at once.
        /// </summary>
        [CanBeNull]
        public List<Tile> MultyCellSpawn(Tile desiredLocation, int length)
        {
            if (length > 4)
            {
                throw new InvalidOperationException("Too big");
            }

            Array.Clear(_wave, 0, _size);
            var list = new List<Pair<int, int>>();
            for (var i = 0; i < _size; i++)
            {
                if (_locks[i] == 0)
                {
                    _wave[i] = 0;
                    // The id splits back into x = id % w and y = id / w, taken relative to the
                    // desired location.
                    var x = i % _w - desiredLocation.X;
                    var y = i / _w - desiredLocation.Y;
                    list.Add(new Pair<int, int>(i, x * x + y * y));
                }
                else
                {
                    _wave[i] = -1;
                }
            }

            // LINQ OrderBy is stable, so tiles at equal distance are tried in ascending id order.
            var byDistance = list.OrderBy(t => t.Second).Select(t => t.First).ToList();
            // Filled with zeros of the right length so cells can be written by index as the chain
            // grows.
            var result = new List<int>(new int[length]);
            foreach (var c in byDistance)
            {
                if (_wave[c] != 0)
                {
                    continue;
                }

                result[0] = c;
                _wave[c] = 1;
                if (TryNextCell(1, length, result))
                {
                    return result.Select(rr => _tiles[rr]).ToList();
                }

                // Unmarks the failed start so it can still be used as a later cell of a chain that
                // starts elsewhere.
                _wave[c] = 0;
            }

            return null;
        }

        /// <summary>
        /// Depth-first step: tries each free neighbour of the previous cell in neighbour-slot
        /// order, marks it as taken while deeper cells are tried, and unmarks it on failure so
        /// other branches can use it.
        /// </summary>
        private bool TryNextCell(int cellIx, int totalCells, List<int> result)
        {
            if (cellIx >= totalCells)
            {
                return true;
            }

            var c = result[cellIx - 1];
            for (var i = 0; i < 4; i++)
            {
                var c1 = _nav[c, i];
                if (c1 == -1)
                {
                    continue;
                }

                if (_wave[c1] != 0)
                {
                    continue;
                }

                _wave[c1] = 1;
                result[cellIx] = c1;
                if (TryNextCell(cellIx + 1, totalCells, result))
                {
                    return true;
                }

                _wave[c1] = 0;
            }

            return false;
        }

        /// <summary>
        /// True when the Chebyshev distance is at most r, which is a square of side 2r+1.
        /// </summary>
        private bool InSquare(int x0, int y0, int x1, int y1, int r)
        {
            var dX = x0 > x1 ? x0 - x1 : x1 - x0;
            var dY = y0 > y1 ? y0 - y1 : y1 - y0;
            return dX <= r && dY <= r;
        }

        private bool InRadius(int x0, int y0, int x1, int y1, int r)
        {
            var dX = x0 > x1 ? x0 - x1 : x1 - x0;
            var dY = y0 > y1 ? y0 - y1 : y1 - y0;
            return dX * dX + dY * dY <= r * r;
        }

        /// <summary>
        /// Circle test plus XRay.CanNapalm from the first point to the second, applied in every
        /// game mode.
        /// </summary>
        private bool InNapalm(int x0, int y0, int x1, int y1, int r)
        {
            var dX = x0 > x1 ? x0 - x1 : x1 - x0;
            var dY = y0 > y1 ? y0 - y1 : y1 - y0;
            return dX * dX + dY * dY <= r * r && XRay.CanNapalm(x0, y0, x1, y1, (cx, cy) => _walls[cx + cy * _w]);
        }

        /// <summary>
        /// Point-against-shape test used only by the team-filter branch of Query; any unknown shape
        /// throws.
        /// </summary>
        private bool InArea(int x0, int y0, int x1, int y1, int r, int shape)
        {
            if (shape == MapObjectSearch.S_OBJECT)
            {
                return x0 == x1 && y0 == y1;
            }

            if (shape == MapObjectSearch.S_ROUND)
            {
                return InRadius(x0, y0, x1, y1, r);
            }

            if (shape == MapObjectSearch.S_SQUARE)
            {
                return InSquare(x0, y0, x1, y1, r);
            }

            if (shape == MapObjectSearch.S_NAPALM)
            {
                return InNapalm(x0, y0, x1, y1, r);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Feeds matching objects to rowHandler, picking one source by priority: team list, then
        /// the area around the origin, then type lists filtered by _moFilter, then every type list.
        /// A null query._predicate passes everything. When the predicate is false, rowHandler is
        /// not called. A true return from rowHandler only breaks the innermost loop. Each object is
        /// cast to T, which throws if it is not a T.
        /// </summary>
        public void Query<T>(CQuery<T> query, Predicate<T> rowHandler) where T : MapObject
        {
            Predicate<T> predicate = obj =>
                query._predicate?.Invoke(obj) != false &&
                rowHandler(obj);

            // Team filter 1 reads _storage1 and any other positive value reads _storage2.
            if (query._teamFilter > 0)
            {
                var list = query._teamFilter == 1 ? _storage1 : _storage2;
                if (query._origin == null)
                {
                    for (var index = 0; index < list.Count; index++)
                    {
                        var mapObject = list[index];
                        if (query._moFilter != null && !query._moFilter.Contains(mapObject.GetMapObjectType()))
                        {
                            continue;
                        }

                        if (predicate((T) mapObject))
                        {
                            break;
                        }
                    }

                    return;
                }

                for (var index = 0; index < list.Count; index++)
                {
                    var mapObject = list[index];
                    // The object's position is tested against the origin's area, so for napalm the
                    // ray runs from the object to the origin.
                    if (!InArea(mapObject.Location.X, mapObject.Location.Y, query._origin.X, query._origin.Y,
                            query._radius,
                            query._shape))
                    {
                        continue;
                    }

                    if (query._moFilter != null && !query._moFilter.Contains(mapObject.GetMapObjectType()))
                    {
                        continue;
                    }

                    if (predicate((T) mapObject))
                    {
                        break;
                    }
                }

                return;
            }

            if (query._origin != null)
            {
                // A single-tile query reads only the origin tile's list.
                if (query._shape == MapObjectSearch.S_OBJECT || query._radius == 0)
                {
                    var localMap = _map[query._origin.TileId];
                    for (var index = 0; index < localMap.Count; index++)
                    {
                        var mapObject = localMap[index];
                        if (query._moFilter != null && !query._moFilter.Contains(mapObject.GetMapObjectType()))
                        {
                            continue;
                        }

                        if (predicate((T) mapObject))
                        {
                            break;
                        }
                    }

                    return;
                }

                var isPve = Context.Instance.GameMode != GameMode.Pvp;

                var x0 = query._origin.X;
                var y0 = query._origin.Y;

                var x0m = x0 - query._radius;
                if (x0m < 0)
                {
                    x0m = 0;
                }

                var x0x = x0 + query._radius;
                if (x0x >= _w)
                {
                    x0x = _w - 1;
                }

                var y0m = y0 - query._radius;
                if (y0m < 0)
                {
                    y0m = 0;
                }

                var y0x = y0 + query._radius;
                if (y0x >= _h)
                {
                    y0x = _h - 1;
                }

                var sh = query._shape;
                var qr2 = query._radius * query._radius;

                for (var x1 = x0m; x1 <= x0x; x1++)
                {
                    for (var y1 = y0m; y1 <= y0x; y1++)
                    {
                        if (sh != MapObjectSearch.S_SQUARE && (x0 - x1) * (x0 - x1) + (y0 - y1) * (y0 - y1) > qr2)
                        {
                            continue;
                        }

                        // Same ray check as in QueryTiles, from the origin to the current tile.
                        if (sh == MapObjectSearch.S_NAPALM && isPve &&
                            !XRay.CanRayAttack(x0, y0, x1, y1, (cx, cy) => _walls[cx + cy * _w]))
                        {
                            continue;
                        }

                        var iterable = _map[x1 + y1 * _w];
                        for (var index = 0; index < iterable.Count; index++)
                        {
                            var mapObject = iterable[index];
                            if (query._moFilter != null && !query._moFilter.Contains(mapObject.GetMapObjectType()))
                            {
                                continue;
                            }

                            if (predicate((T) mapObject))
                            {
                                // Leaves only this tile's list; the remaining tiles of the area
                                // are still scanned.
                                break;
                            }
                        }
                    }
                }

                return;
            }

            // Only the listed types are read, with no position test; a true return ends only the
            // current type's list.
            if (query._moFilter != null)
            {
                foreach (var mot in query._moFilter)
                {
                    if (!_cacheByType.ContainsKey(mot))
                    {
                        continue;
                    }

                    var iterable = _cacheByType[mot];
                    for (var index = 0; index < iterable.Count; index++)
                    {
                        var mapObject = iterable[index];
                        if (predicate((T) mapObject))
                        {
                            break;
                        }
                    }
                }

                return;
            }

            // With no filter at all, every type list is visited in dictionary order.
            foreach (var anyTypeList in _cacheByType.Values)
            {
                for (var index = 0; index < anyTypeList.Count; index++)
                {
                    var mapObject = anyTypeList[index];

                    if (predicate((T) mapObject))
                    {
                        break;
                    }
                }
            }
        }
    }
}
