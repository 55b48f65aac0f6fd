/*
 * Holds one stage business entry: an id, a cooldown, a stage id, an asset key and per-level rows.
 * The rows are built by StageBusinessLevels from the "levels" array in JSON order. Its shape
 * matches StageBusinessData without X, Y and UnlockMissionId.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.root.stageBusinessLevels;

namespace library.root
{
    public class StageBusiness
    {
        public readonly int Id;
        public readonly int Cooldown;
        public readonly List<StageBusinessLevels> Levels;
        public readonly int StageId;
        public readonly string AssetKey;
        public StageBusiness(JSONNode config) {
            Id = config["id"].AsInt;
            Cooldown = config["cooldown"].AsInt;
            Levels = new List<StageBusinessLevels>();
            JSONArray levelsArray = config["levels"].AsArray;
            foreach (JSONNode levelsItem in levelsArray)
            {
                StageBusinessLevels parser_levels = new StageBusinessLevels(levelsItem);
                if (parser_levels != null) {
                    Levels.Add(parser_levels);
                }
            }
            StageId = config["stageId"].AsInt;
            // AssetKey is taken with Value, so it holds the node's string form.
            AssetKey = config["assetKey"].Value;
        }
    }
}
