/*
 * Static table of hero skill levels, filled by Init and queried by level number. MaxLevel keeps
 * the highest level seen across all Init calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using library.heroSkillLevel;
using UnityEngine;

namespace state.skill
{
    public static class SkillLevelManager
    {
        private static readonly Dictionary<int, HeroSkillLevel> LevelData = new Dictionary<int, HeroSkillLevel>();
        public static int MaxLevel;

        public static HeroSkillLevel GetForLevel(int level)
        {
            try
            {
                return LevelData[level];
            }
            catch (Exception)
            {
                // A missing level is rethrown as a plain Exception that names the level.
                throw new Exception("Not found " + level);
            }
        }

        public static void Init(List<HeroSkillLevel> levels)
        {
            foreach (var level in levels)
            {
                LevelData[level.Level] = level;
                // Duplicate levels overwrite each other. MaxLevel is never lowered, so a later
                // Init keeps an earlier higher maximum.
                MaxLevel = Math.Max(MaxLevel, level.Level);
            }
        }

        public static int MaxLevelForHeroLevel(int heroLevel)
        {
            // Gives the highest level whose hero-level requirement is met. For example,
            // requirements 1, 5 and 10 at hero level 6 allow the level needing 5. Throws when no
            // level qualifies, because Max throws on an empty sequence.
            return LevelData.Values.Where(v => v.RequirementHeroLevel <= heroLevel).Select(v => v.Level).Max();
        }
    }
}
