/*
 * Two effect kinds, a heal and an explosion.
 */
namespace coregame.engine.effect
{
    public enum EffectType
    {
        Heal,
        Explosion
    }
}
