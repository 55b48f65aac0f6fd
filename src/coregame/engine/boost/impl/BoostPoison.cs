/*
 * Damages a poisoned character each world turn: UseBoost queues smoke and the health loss on the
 * context, then counts down.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject.impl;

namespace coregame.engine.boost.impl
{
    /// <summary>
    /// Poison: the target loses damage health on each of the next moves turns.
    /// </summary>
    public class BoostPoison : Boost
    {
        private int _moves;
        private readonly int _damage;
        private readonly Character _target;

        public BoostPoison(int moves, int damage, Character target)
        {
            _moves = moves;
            _damage = damage;
            _target = target;
        }

        public override BoostType GetBoostType()
        {
            return BoostType.Poison;
        }

        public override bool UseBoost(Context ctx)
        {
            ctx.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.poisonsmoke"), _target.Location)
                .Then(_target.IncreaseHp(-_damage, ctx)));
            // Returns true on the turn that uses the last move: moves 2 hurts twice, and moves 0
            // or less still hurts once.
            return --_moves <= 0;
        }
    }
}
