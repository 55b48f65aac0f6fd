using utils.SimpleJSON;

namespace library.settings
{
    /// <summary>
    /// The forge's terms for merging two hero items of level Level: the chance (0 to 1) of a better
    /// item and the gold and rubies each merge costs.
    /// </summary>
    public class settingsHeroItemUpgrade
    {
        public readonly int Level;
        public readonly double Chance;
        public readonly int Gold;
        public readonly int Ruby;
        public settingsHeroItemUpgrade(JSONNode config) {
            Level = config["level"].AsInt;
            Chance = config["chance"].AsDouble;
            Gold = config["gold"].AsInt;
            Ruby = config["ruby"].AsInt;
        }
    }
}
