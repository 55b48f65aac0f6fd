/*
 * Modes of play; in Pvp, CanXRayAttack ignores walls on the line.
 */
namespace coregame.engine.support
{
    public enum GameMode
    {
        Field,
        Raid,
        Pvp
    }
}
