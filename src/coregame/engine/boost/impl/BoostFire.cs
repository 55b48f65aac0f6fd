using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject.impl;

namespace coregame.engine.boost.impl
{
    /// <summary>
    /// Napalm fire: the target burns for damage when set alight (DoBurn) and again on each of the
    /// next duration turns.
    /// </summary>
    public class BoostFire : Boost
    {
        private int _duration;
        private readonly int _damage;
        private readonly Character _target;

        public BoostFire(int duration, int damage, Character target)
        {
            _duration = duration;
            _damage = damage;
            _target = target;
        }

        public override BoostType GetBoostType()
        {
            return BoostType.Fire;
        }

        public Chainable DoBurn(Context ctx)
        {
            return ctx.Renderer.ShowEffect(new AniEffect("ani.burn"), _target.Location)
                .Then(_target.IncreaseHp(-_damage, ctx));
        }

        public override bool UseBoost(Context ctx)
        {
            ctx.Then(DoBurn(ctx));
            return --_duration <= 0;
        }
    }
}
