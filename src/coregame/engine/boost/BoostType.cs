/*
 * Kinds of boost, as each Boost subclass reports from GetBoostType.
 */
namespace coregame.engine.boost
{
    public enum BoostType
    {
        Stun,
        Fire,
        Poison,
        ExtraArmor,
        Shaman
    }
}
