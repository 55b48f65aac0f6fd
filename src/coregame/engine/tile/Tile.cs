using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject;
using coregame.model.tile;

namespace coregame.engine.tile
{
    /// <summary>
    /// One cell of the field. Every tile starts under fog; its objects are shown when the fog
    /// lifts. Up is y-1 and Down is y+1; a neighbour past the edge is null.
    /// </summary>
    public class Tile
    {
        public readonly int X;
        public readonly int Y;
        public readonly int TileId;
        private readonly MapManager _mapMgr;

        public TerrainType TerrainType { get; private set; }
        public string AssetKeyBase { get; private set; }
        public bool FogOfWar { get; private set; }

        public Tile UpTile { get; private set; }
        public Tile DownTile { get; private set; }
        public Tile LeftTile { get; private set; }
        public Tile RightTile { get; private set; }

        public Tile(int x, int y, int tileId, TileInfo info, MapManager mapMgr)
        {
            X = x;
            Y = y;
            TileId = tileId;
            _mapMgr = mapMgr;
            TerrainType = info.TerrainType;
            AssetKeyBase = info.AssetKeyBase;
            FogOfWar = true;

            mapMgr.SetTile(this, tileId);
            if (TerrainType != TerrainType.Sea)
            {
                mapMgr.SetTileWall(tileId);
            }
        }

        /// <summary>
        /// A query over this tile's objects; Circle, Square and NapalmTiles widen it.
        /// </summary>
        public CQuery<MapObject> Qu
        {
            get { return new CQuery<MapObject>(this); }
        }

        public void InitializeNeighbours(Context ctx)
        {
            UpTile = ctx.GetTileOrNullAt(X, Y - 1);
            DownTile = ctx.GetTileOrNullAt(X, Y + 1);
            LeftTile = ctx.GetTileOrNullAt(X - 1, Y);
            RightTile = ctx.GetTileOrNullAt(X + 1, Y);
        }

        public void AddObject(MapObject obj)
        {
            _mapMgr.Add(obj, TileId);
        }

        /// <summary>
        /// Takes the object off the map; one already off it (dead, hidden, picked up) is left as
        /// it is.
        /// </summary>
        public void RemoveObject(MapObject obj)
        {
            if (obj._mOn)
            {
                _mapMgr.Remove(obj);
            }
        }

        /// <summary>
        /// Lifts the fog at once, so logic later in the same turn sees the tile open; the
        /// returned step shows it.
        /// </summary>
        public Chainable RemoveFog()
        {
            FogOfWar = false;
            return Q.RemoveFog(this);
        }

        /// <summary>
        /// Marks the tile with a trap's countdown (0 clears the mark).
        /// </summary>
        public Chainable SetHighlight(int value, int ownerId, Context ctx)
        {
            return ctx.Renderer.SetTileHighlight(value, this);
        }

        /// <summary>
        /// Turns a blasted wall into sea with the given base look; a tile that is already sea
        /// stays as it is.
        /// </summary>
        public Chainable RemoveWall(string assetKeyBase, Context ctx)
        {
            if (TerrainType == TerrainType.Sea)
            {
                return ctx.Renderer.Empty();
            }

            TerrainType = TerrainType.Sea;
            AssetKeyBase = assetKeyBase;
            _mapMgr.RemoveTileWall(TileId);
            return ctx.Renderer.UpdateTileBase(this);
        }
    }
}
