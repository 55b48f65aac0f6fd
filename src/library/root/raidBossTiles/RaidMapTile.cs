/*
 * Holds one tile of a raid boss map as three integers, the X and Y coordinates and a TypeId, each
 * read with AsInt.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.root.raidBossTiles
{
    public class RaidMapTile
    {
        public readonly int X;
        public readonly int Y;
        public readonly int TypeId;
        public RaidMapTile(JSONNode config) {
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
            TypeId = config["typeId"].AsInt;
        }
    }
}
