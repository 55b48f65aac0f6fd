using System;
using coregame.model.tile;
using utils.SimpleJSON;

namespace coregame.engine.tile
{
    /// <summary>
    /// One tile kind of the "tiles" list: {"id", "terrainType": "sea"|"wall"|"fix", "assetKeyBase"}.
    /// </summary>
    public class TileInfo
    {
        public readonly int Id;
        public readonly TerrainType TerrainType;
        public readonly string AssetKeyBase;

        public TileInfo(JSONNode config)
        {
            Id = config["id"].AsInt;
            TerrainType = (TerrainType) Enum.Parse(typeof(TerrainType), config["terrainType"].Value, true);
            AssetKeyBase = config["assetKeyBase"].Value;
        }
    }
}
