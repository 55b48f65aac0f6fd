/*
 * Fighter effect kinds; with a Shaman mod, a fighter strikes its own team.
 */
namespace coregame.pvp.fmod
{
    public enum FModType
    {
        Fire,
        Poison,
        Shaman
    }
}
