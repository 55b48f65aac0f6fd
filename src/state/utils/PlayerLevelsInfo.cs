using System.Collections.Generic;
using library.root.rootLevel;
using utils.lang;

namespace state.utils
{
    /// <summary>
    /// The player (team) levels of the game data, and the last level the player was shown.
    /// </summary>
    public static class PlayerLevelsInfo
    {
        public static List<UserLevel> LevelLibData;
        private static int _shownLevel;

        /// <summary>
        /// The stat bonuses a level gives: stamina, agility and strength, by their bonus ids.
        /// </summary>
        public static List<Pair<int, double>> GetBonusesForLevel(int level)
        {
            var data = LevelLibData.Find(l => l.Level == level);
            var bonuses = new List<Pair<int, double>>();
            if (data != null)
            {
                bonuses.Add(new Pair<int, double>(PermanentId.BonusStamina, data.Stamina));
                bonuses.Add(new Pair<int, double>(PermanentId.BonusAgility, data.Agility));
                bonuses.Add(new Pair<int, double>(PermanentId.BonusStrength, data.Strength));
            }

            return bonuses;
        }

        /// <summary>
        /// True once for each rise of the player level since the last call; the first call only
        /// takes the current level.
        /// </summary>
        public static bool SetAndCheckPlayerLevel()
        {
            var level = Pm.Level.NumValue.Get();
            var risen = _shownLevel > 0 && level > _shownLevel;
            _shownLevel = level;
            return risen;
        }
    }
}
