using utils.SimpleJSON;

namespace library.item.libraryItem.heroTiers
{
    /// <summary>
    /// Tier TierLevel (1 to 4) of a hero and the skill item it opens.
    /// </summary>
    public class HeroTier
    {
        public readonly int TierLevel;
        public readonly int SkillId;
        public HeroTier(JSONNode config) {
            TierLevel = config["tierLevel"].AsInt;
            SkillId = config["skillId"].AsInt;
        }
    }
}
