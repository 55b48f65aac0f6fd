/*
 * Wraps one MapDb and keeps a static reference to the most recently built instance, which every
 * static method uses. Add and Remove mirror, on each object, what MapDb has recorded for it: _mOn
 * for presence, _mLock for a counted lock and _mTeam for team-list membership. UpdateFlags brings
 * MapDb in line with the object's current Steppable and CurTeam by applying only the difference.
 * Clear undoes all of it, so a later Add starts from a clean state.
 */
using System;
using System.Collections.Generic;
using coregame.engine.clinq;
using coregame.engine.tile;
using coregame.model;
using JetBrains.Annotations;
using utils.lang;
using utils.SimpleJSON;

namespace coregame.engine.mapobject
{
    public class MapManager
    {
        private static MapManager _instance;
        private readonly MapDb _mapDb;
        private readonly Tile[] _tiles;

        public MapManager(int w, int h)
        {
            _mapDb = new MapDb(w, h);
            _tiles = new Tile[w * h];
            // Each construction replaces the static instance, so static calls act on the latest
            // map.
            _instance = this;
        }

        public void SetTile(Tile tile, int id)
        {
            _tiles[id] = tile;
            _mapDb.SetTile(id, tile);
        }

        public void SetTileWall(int tileId)
        {
            _mapDb.SetTileWall(tileId, true);
        }

        public void RemoveTileWall(int tileId)
        {
            _mapDb.SetTileWall(tileId, false);
        }

        /// <summary>
        /// Adding an object already on the map throws. _mOn is set before UpdateFlags because
        /// UpdateFlags ignores objects that are off the map.
        /// </summary>
        public void Add(MapObject obj, int tileId)
        {
            if (obj._mOn)
            {
                throw new InvalidOperationException();
            }

            obj._mOn = true;
            _mapDb.Put(obj, tileId);
            UpdateFlags(obj);
        }

        /// <summary>
        /// MapDb.Drop looks up the tile through obj.Location, so the object must not have moved
        /// away from the tile it was added on.
        /// </summary>
        public void Remove(MapObject obj)
        {
            if (!obj._mOn)
            {
                throw new InvalidOperationException();
            }

            _mapDb.Drop(obj);
            Clear(obj);
        }


        /// <summary>
        /// Example: an object that was steppable (_mLock false) becomes non-steppable, so
        /// TileStepCnt gets +1. A later team change from 1 to 2 removes it from list 1 and adds it
        /// to list 2. Team 0 means no list.
        /// </summary>
        public static void UpdateFlags(MapObject obj)
        {
            if (!obj._mOn)
            {
                return;
            }

            var mLock = !obj.Steppable;
            if (obj._mLock != mLock)
            {
                // The delta sign comes from the recorded state, not the new one, so the lock count
                // is only moved when the state actually changes.
                _instance._mapDb.TileStepCnt(obj.Location.TileId, obj._mLock ? -1 : 1);
            }

            obj._mLock = mLock;

            var tStorage = obj._mTeam;
            var actualStorage = obj.CurTeam;
            obj._mTeam = actualStorage;
            if (tStorage == actualStorage)
            {
                return;
            }

            if (tStorage != 0)
            {
                _instance._mapDb.StorageRemove(obj, tStorage);
            }

            if (actualStorage != 0)
            {
                _instance._mapDb.StorageAdd(obj, actualStorage);
            }
        }

        /// <summary>
        /// Releases the recorded lock and team entry and resets the flags, so the object can be
        /// added again.
        /// </summary>
        private void Clear(MapObject obj)
        {
            obj._mOn = false;
            if (obj._mLock)
            {
                _mapDb.TileStepCnt(obj.Location.TileId, -1);
            }

            obj._mLock = false;
            if (obj._mTeam != 0)
            {
                _mapDb.StorageRemove(obj, obj._mTeam);
            }

            obj._mTeam = 0;
        }


        public static bool CanStep(Tile tile)
        {
            return _instance._mapDb.CanStep(tile.TileId);
        }

        public static bool IsClear(Tile tile)
        {
            return _instance._mapDb.IsClear(tile.TileId);
        }

        public static void Query<T>(CQuery<T> query, Predicate<T> rowHandler) where T : MapObject
        {
            _instance._mapDb.Query(query, rowHandler);
        }

        public static void QueryTiles<T>(CQuery<T> query, Action<Tile> handler) where T : MapObject
        {
            _instance._mapDb.QueryTiles(query, handler);
        }

        public static Pair<T, Tile> ClosestAttackable<T>(CQuery<T> query, Tile src, int radius, Func<T, int> extraMaxBy = null) where T : MapObject
        {
            return _instance._mapDb.ClosestAttackable(query, src, radius, extraMaxBy);
        }


        [CanBeNull]
        public static List<Tile> MultyCellSpawn(Tile desiredLocation, int length)
        {
            return _instance._mapDb.MultyCellSpawn(desiredLocation, length);
        }
    }
}
