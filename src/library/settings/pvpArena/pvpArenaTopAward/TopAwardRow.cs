/*
 * Holds one row of the arena top award table: a PlaceMin and PlaceMax pair and three integer
 * amounts, Gold, PvpCoin and Ruby, all read with AsInt.
 */
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.pvpArena.pvpArenaTopAward
{
    public class TopAwardRow
    {
        public readonly int PlaceMin;
        public readonly int PlaceMax;
        public readonly int Gold;
        public readonly int PvpCoin;
        public readonly int Ruby;
        public TopAwardRow(JSONNode config) {
            PlaceMin = config["placeMin"].AsInt;
            PlaceMax = config["placeMax"].AsInt;
            Gold = config["gold"].AsInt;
            PvpCoin = config["pvpCoin"].AsInt;
            Ruby = config["ruby"].AsInt;
        }
    }
}
