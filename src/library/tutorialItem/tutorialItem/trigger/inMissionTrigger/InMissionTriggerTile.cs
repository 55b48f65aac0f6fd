/*
 * Parses a tile trigger. The base reads missionId and skillTypeId, then each entry of the "tiles"
 * array becomes one X, Y pair, kept in array order.
 */
using System.Collections.Generic;
using library.tutorialItem.tutorialItem.trigger.inMissionTrigger.inMissionTriggerTileTiles;
using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// Fires when the hero steps on one of Tiles.
    /// </summary>
    public class InMissionTriggerTile : InMissionTrigger
    {
        public readonly List<InMissionTriggerTileTiles> Tiles;
        public InMissionTriggerTile(JSONNode config) : base(config) {
            Tiles = new List<InMissionTriggerTileTiles>();
            // Duplicate tiles are kept as given; nothing here merges them or checks them against
            // the field size.
            JSONArray tilesArray = config["tiles"].AsArray;
            foreach (JSONNode tilesItem in tilesArray)
            {
                InMissionTriggerTileTiles parser_tiles = new InMissionTriggerTileTiles(tilesItem);
                if (parser_tiles != null) {
                    Tiles.Add(parser_tiles);
                }
            }
        }
    }
}
