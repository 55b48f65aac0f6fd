using utils.SimpleJSON;

namespace library.heroSkillLevel
{
    /// <summary>
    /// Skill level Level, open to heroes of level RequirementHeroLevel and above.
    /// </summary>
    public class HeroSkillLevel
    {
        public readonly int Level;
        public readonly int RequirementHeroLevel;
        public HeroSkillLevel(JSONNode config) {
            Level = config["level"].AsInt;
            RequirementHeroLevel = config["requirementHeroLevel"].AsInt;
        }
    }
}
