/*
 * Parses one element of the library's "business" array into readonly fields: position, cooldown,
 * unlock mission, stage id, asset key and per-level rows. The levels list is built by passing each
 * "levels" element to StageBusinessLevels in JSON order. Levels[0] is therefore the first row in
 * the config, whatever its Level value, since nothing here sorts the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.root.stageBusinessLevels;

namespace library.root
{
    public class StageBusinessData
    {
        public readonly int Id;
        public readonly int X;
        public readonly int Y;
        public readonly int Cooldown;
        public readonly List<StageBusinessLevels> Levels;
        public readonly int UnlockMissionId;
        public readonly int StageId;
        public readonly string AssetKey;
        public StageBusinessData(JSONNode config) {
            Id = config["id"].AsInt;
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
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
            UnlockMissionId = config["unlockMissionId"].AsInt;
            StageId = config["stageId"].AsInt;
            AssetKey = config["assetKey"].Value;
        }
    }
}
