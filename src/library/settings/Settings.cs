using System.Collections.Generic;
using library.root;
using library.settings.alliance;
using library.settings.arenaTokenBuyCost;
using library.settings.foodBuyCost;
using library.settings.pvpArena;
using library.settings.raidBossConfig;
using utils.SimpleJSON;

namespace library.settings
{
    /// <summary>
    /// Game-wide settings, one block per key. Every block is always constructed, so a missing key
    /// gives a block of zeros and empty lists rather than null.
    /// </summary>
    public class Settings
    {
        public readonly AllianceConfig Alliance;
        public readonly ArenaTokenBuyCost ArenaTokenBuyCost;
        public readonly FoodBuyCost FoodBuyCost;
        public readonly PvpArena PvpArena;
        public readonly RaidBossConfig RaidBossConfig;
        /// <summary>
        /// The raid token lots, of the arena token lots' shape.
        /// </summary>
        public readonly ArenaTokenBuyCost RaidTokenBuyCost;
        public readonly List<CostItem> DailyQuestRefreshCost;
        /// <summary>
        /// One row per item level, looked up by its Level, not by position.
        /// </summary>
        public readonly List<settingsHeroItemUpgrade> HeroItemUpgrade;
        public Settings(JSONNode config) {
            Alliance = new AllianceConfig(config["alliance"]);
            ArenaTokenBuyCost = new ArenaTokenBuyCost(config["arenaTokenBuyCost"]);
            FoodBuyCost = new FoodBuyCost(config["foodBuyCost"]);
            PvpArena = new PvpArena(config["pvpArena"]);
            RaidBossConfig = new RaidBossConfig(config["raidBossConfig"]);
            RaidTokenBuyCost = new ArenaTokenBuyCost(config["raidTokenBuyCost"]);
            DailyQuestRefreshCost = new List<CostItem>();
            JSONArray dailyQuestRefreshCostArray = config["dailyQuestRefreshCost"].AsArray;
            foreach (JSONNode dailyQuestRefreshCostItem in dailyQuestRefreshCostArray)
            {
                CostItem parser_dailyQuestRefreshCost = new CostItem(dailyQuestRefreshCostItem);
                if (parser_dailyQuestRefreshCost != null) {
                    DailyQuestRefreshCost.Add(parser_dailyQuestRefreshCost);
                }
            }
            HeroItemUpgrade = new List<settingsHeroItemUpgrade>();
            JSONArray heroItemUpgradeArray = config["heroItemUpgrade"].AsArray;
            foreach (JSONNode heroItemUpgradeItem in heroItemUpgradeArray)
            {
                settingsHeroItemUpgrade parser_heroItemUpgrade = new settingsHeroItemUpgrade(heroItemUpgradeItem);
                if (parser_heroItemUpgrade != null) {
                    HeroItemUpgrade.Add(parser_heroItemUpgrade);
                }
            }
        }
    }
}
