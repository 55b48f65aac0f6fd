using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject;
using coregame.engine.tile;
using coregame.pvp;
using utils.lang;

namespace coregame.engine.clinq
{
    /// <summary>
    /// A query over map objects: an area (origin tile and shape; no origin = the whole map) and
    /// filters by type, team and predicate. Each call returns a new query, so a query can be
    /// narrowed twice in different ways. MapDb runs it.
    /// </summary>
    public class CQuery<T> where T : MapObject
    {
        public readonly Tile _origin;
        public int _radius;
        public int _shape;
        public Func<MapObject, bool> _predicate;
        public int _teamFilter;
        public List<MapObjectType> _moFilter;

        public CQuery(Tile origin)
        {
            _origin = origin;
            _shape = MapObjectSearch.S_OBJECT;
        }

        private CQuery<TR> Copy<TR>() where TR : MapObject
        {
            return new CQuery<TR>(_origin)
            {
                _radius = _radius,
                _shape = _shape,
                _predicate = _predicate,
                _teamFilter = _teamFilter,
                _moFilter = _moFilter
            };
        }

        private CQuery<T> Area(int radius, int shape)
        {
            var query = Copy<T>();
            query._radius = radius;
            query._shape = shape;
            return query;
        }

        public CQuery<T> Circle(int radius)
        {
            return Area(radius, MapObjectSearch.S_ROUND);
        }

        public CQuery<T> Square(int radius)
        {
            return Area(radius, MapObjectSearch.S_SQUARE);
        }

        public CQuery<T> NapalmTiles(int radius)
        {
            return Area(radius, MapObjectSearch.S_NAPALM);
        }

        /// <summary>
        /// Keeps the given types; a second type filter keeps only the types in both.
        /// </summary>
        public CQuery<T> Filter(params MapObjectType[] types)
        {
            return Filter<T>(types);
        }

        public CQuery<TR> Filter<TR>(params MapObjectType[] types) where TR : MapObject
        {
            var query = Copy<TR>();
            query._moFilter = _moFilter == null ? types.ToList() : _moFilter.Intersect(types).ToList();
            return query;
        }

        /// <summary>
        /// Keeps the objects of one team (Team.Hero or Team.Enemy).
        /// </summary>
        public CQuery<T> Filter(int team)
        {
            return Filter<T>(team);
        }

        public CQuery<TR> Filter<TR>(int team) where TR : MapObject
        {
            var query = Copy<TR>();
            query._teamFilter = team;
            return query;
        }

        public CQuery<T> Filter(Func<T, bool> predicate)
        {
            var query = Copy<T>();
            var before = _predicate;
            query._predicate = o => (before == null || before(o)) && predicate((T) o);
            return query;
        }

        /// <summary>
        /// Living fighters of the other side.
        /// </summary>
        public CQuery<Fighter> PvpEnemy(int team)
        {
            return Filter<Fighter>(team == 1 ? 2 : 1).Filter<Fighter>(MapObjectType.Fighter);
        }

        public CQuery<Fighter> PvpAlly(int team)
        {
            return Filter<Fighter>(team).Filter<Fighter>(MapObjectType.Fighter);
        }

        public List<T> ToList()
        {
            var result = new List<T>();
            MapManager.Query(this, o =>
            {
                result.Add(o);
                return false;
            });
            return result;
        }

        /// <summary>
        /// The first match, or null.
        /// </summary>
        public T Any()
        {
            T found = null;
            MapManager.Query(this, o =>
            {
                // MapDb may go on to the next list after a stop, so only the first one counts.
                if (found == null)
                {
                    found = o;
                }

                return true;
            });
            return found;
        }

        public bool Exists()
        {
            return Any() != null;
        }

        /// <summary>
        /// Runs over a snapshot, so the action may move or remove objects.
        /// </summary>
        public void ForEach(Action<T> action)
        {
            ToList().ForEach(action);
        }

        public List<TR> Select<TR>(Func<T, TR> selector)
        {
            return ToList().Select(selector).ToList();
        }

        /// <summary>
        /// The first object with the highest key, or null.
        /// </summary>
        public T MaxBy(Func<T, int> key)
        {
            T best = null;
            foreach (var o in ToList())
            {
                if (best == null || key(o) > key(best))
                {
                    best = o;
                }
            }

            return best;
        }

        public T Random()
        {
            return Picker.TakeRandom(ToList());
        }

        public List<T> Random(int count)
        {
            return Picker.TakeRandom(ToList(), count);
        }

        /// <summary>
        /// The tiles of the query's area that pass the predicate (all when it is null).
        /// </summary>
        public List<Tile> Tiles(Func<Tile, bool> predicate = null)
        {
            var result = new List<Tile>();
            MapManager.QueryTiles(this, t =>
            {
                if (predicate == null || predicate(t))
                {
                    result.Add(t);
                }
            });
            return result;
        }

        public void ForEachTile(Action<Tile> action)
        {
            Tiles().ForEach(action);
        }

        /// <summary>
        /// The nearest match src can attack from within radius, and the tile src steps to for it
        /// (src itself when already in range); (null, null) when none can be reached.
        /// </summary>
        public Pair<T, Tile> ClosestAttackable(Tile src, int radius)
        {
            return MapManager.ClosestAttackable(this, src, radius);
        }
    }
}
