// ReSharper disable InconsistentNaming
namespace state {
    /// <summary>
    /// Fixed numeric ids shared by the state code. The Id* constants and TeamXp are not
    /// consecutive, while the Bonus* ids run from 38 to 51 with one id per stat.
    /// </summary>
    public static class PermanentId {
        public const int IdExperience = 1;
        public const int IdGem = 2;
        public const int IdGold = 3;
        public const int IdPlayerLevel = 6;
        public const int TeamXp = 16;
        public const int IdFood = 33;
        public const int IdShip = 609;
        public const int IdArenaToken = 1428;
        public const int IdArenaCoin = 1429;
        public const int IdStrangeToken = 1446;
        public const int IdRaidToken = 1699;
        public const int BonusStamina = 38;
        public const int BonusAgility = 39;
        public const int BonusStrength = 40;
        public const int BonusCritMultiplier = 41;
        public const int BonusAttackSpeed = 42;
        public const int BonusMovementSpeed = 43;
        public const int BonusHealth = 44;
        public const int BonusAttack = 45;
        public const int BonusArmor = 46;
        public const int BonusCrit = 47;
        public const int BonusDodge = 48;
        public const int BonusAntiCrit = 49;
        public const int BonusAntiDodge = 50;
        public const int BonusIgnoreArmor = 51;

        /// <summary>
        /// Lists all fourteen Bonus* ids in declaration order, 38 through 51, so code can loop over
        /// every bonus stat id without naming each constant.
        /// </summary>
        public static int[] Bonuses = {
            BonusStamina, BonusAgility, BonusStrength, BonusCritMultiplier, BonusAttackSpeed, BonusMovementSpeed,
            BonusHealth, BonusAttack, BonusArmor, BonusCrit, BonusDodge, BonusAntiCrit, BonusAntiDodge, BonusIgnoreArmor
        };
    }
}
