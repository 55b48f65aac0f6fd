/*
 * Builds a hero's library entry from its JSON config. The base class reads the shared fields
 * first, then tiers and levels are copied into lists in array order, and the class, attributes and
 * sorting are read last.
 */
using System;
using System.Collections.Generic;
using library.item.libraryItem.attributes;
using library.item.libraryItem.hero;
using library.item.libraryItem.heroLevels;
using library.item.libraryItem.heroTiers;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A hero: its tiers (each opening a skill), levels, class, base stats and list position. A
    /// hero with no tiers is a fake one. An unknown class name throws, which aborts the load.
    /// </summary>
    public class LibraryItemHero : LibraryItem
    {
        public readonly List<HeroTier> Tiers;
        public readonly List<HeroLevel> Levels;
        public readonly HeroPirateClass HeroPirateClass;
        public readonly HeroAttributes Attributes;
        public readonly int Sorting;
        public LibraryItemHero(JSONNode config) : base(config) {
            Tiers = new List<HeroTier>();
            // Each tier entry becomes a HeroTier, and the list keeps the JSON order rather than
            // sorting by TierLevel.
            JSONArray tiersArray = config["tiers"].AsArray;
            foreach (JSONNode tiersItem in tiersArray)
            {
                HeroTier parser_tiers = new HeroTier(tiersItem);
                if (parser_tiers != null) {
                    Tiers.Add(parser_tiers);
                }
            }
            Levels = new List<HeroLevel>();
            // Levels, like tiers, stay in JSON order.
            JSONArray levelsArray = config["levels"].AsArray;
            foreach (JSONNode levelsItem in levelsArray)
            {
                HeroLevel parser_levels = new HeroLevel(levelsItem);
                if (parser_levels != null) {
                    Levels.Add(parser_levels);
                }
            }
            // The name is matched ignoring case, so a value that differs from a HeroPirateClass
            // member only in letter case still parses. A throw here comes after the tiers and
            // levels are already built.
            HeroPirateClass = (HeroPirateClass) Enum.Parse(typeof(HeroPirateClass), config["heroPirateClass"].Value, true);
            Attributes = new HeroAttributes(config["attributes"]);
            Sorting = config["sorting"].AsInt;
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Hero;
        }
    }
}
