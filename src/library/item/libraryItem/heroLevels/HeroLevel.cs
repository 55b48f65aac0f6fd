using library.requirements;
using utils.SimpleJSON;

namespace library.item.libraryItem.heroLevels
{
    /// <summary>
    /// One hero level: the experience it takes and what reaching it needs.
    /// </summary>
    public class HeroLevel
    {
        public readonly int Level;
        public readonly int Experience;
        public readonly Requirements Requirements;
        public HeroLevel(JSONNode config) {
            Level = config["level"].AsInt;
            Experience = config["experience"].AsInt;
            Requirements = new Requirements(config["requirements"]);
        }
    }
}
