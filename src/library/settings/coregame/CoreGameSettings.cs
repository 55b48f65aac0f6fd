/*
 * Parses core game settings: two strings for the hero frame and hero character, an optional
 * speed-up recharge cost list, and an InBattleCost object built from the nested "inBattleCost"
 * node.
 */
using library.root;
using library.settings.coregame.inBattleCost;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.coregame
{
    public class CoreGameSettings
    {
        public readonly string HeroFrame;
        public readonly string HeroCharacter;
        public readonly List<CostItem> SpeedUpRechargeCost;
        public readonly InBattleCost InBattleCost;
        public CoreGameSettings(JSONNode config) {
            HeroFrame = config["heroFrame"].Value;
            HeroCharacter = config["heroCharacter"].Value;
            SpeedUpRechargeCost = new List<CostItem>();
            // The "speedUpRechargeCost" array is read only when the key lookup is non-null;
            // otherwise SpeedUpRechargeCost stays an empty list rather than null.
            if (config["speedUpRechargeCost"] != null) {
                JSONArray speedUpRechargeCostArray = config["speedUpRechargeCost"].AsArray;
                foreach (JSONNode speedUpRechargeCostItem in speedUpRechargeCostArray)
                {
                    CostItem parser_speedUpRechargeCost = new CostItem(speedUpRechargeCostItem);
                    if (parser_speedUpRechargeCost != null) {
                        SpeedUpRechargeCost.Add(parser_speedUpRechargeCost);
                    }
                }
            }
            InBattleCost = new InBattleCost(config["inBattleCost"]);
        }
    }
}
