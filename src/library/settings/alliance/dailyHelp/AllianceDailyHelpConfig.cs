/*
 * Reads three integer limits for alliance daily help from one config object: food per help, the
 * daily food limit, and the daily help count limit.
 */
using library.simpleReward;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.alliance.dailyHelp
{
    public class AllianceDailyHelpConfig
    {
        public readonly int FoodPerHelp;
        public readonly int FoodLimitPerDay;
        public readonly int LimitPerDay;
        public AllianceDailyHelpConfig(JSONNode config) {
            FoodPerHelp = config["foodPerHelp"].AsInt;
            FoodLimitPerDay = config["foodLimitPerDay"].AsInt;
            LimitPerDay = config["limitPerDay"].AsInt;
        }
    }
}
