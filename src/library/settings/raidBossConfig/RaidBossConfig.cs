using utils.SimpleJSON;

namespace library.settings.raidBossConfig
{
    /// <summary>
    /// Raid settings: the ruby price of a boss power-up and the player level from which the raid
    /// building shows on the map.
    /// </summary>
    public class RaidBossConfig
    {
        public readonly int RaidBossPowerUpCost;
        public readonly int ShowMinLevel;
        public RaidBossConfig(JSONNode config) {
            RaidBossPowerUpCost = config["raidBossPowerUpCost"].AsInt;
            ShowMinLevel = config["showMinLevel"].AsInt;
        }
    }
}
