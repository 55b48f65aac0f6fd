/*
 * Reads a hero skill entry: the common item fields, then its levels and paramsCount.
 */
using System.Collections.Generic;
using library.item.libraryItem.heroSkillLevels;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A hero skill: per level, the values of its ParamsCount parameters.
    /// </summary>
    public class LibraryItemHeroSkill : LibraryItem
    {
        public readonly List<SkillLevel> Levels;
        public readonly int ParamsCount;
        public LibraryItemHeroSkill(JSONNode config) : base(config) {
            Levels = new List<SkillLevel>();
            JSONArray levelsArray = config["levels"].AsArray;
            foreach (JSONNode levelsItem in levelsArray)
            {
                // Each element of the levels array becomes one SkillLevel, appended in array
                // order, so Levels[0] is the first listed level and not necessarily level 1.
                SkillLevel parser_levels = new SkillLevel(levelsItem);
                if (parser_levels != null) {
                    Levels.Add(parser_levels);
                }
            }
            ParamsCount = config["paramsCount"].AsInt;
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.HeroSkill;
        }
    }
}
