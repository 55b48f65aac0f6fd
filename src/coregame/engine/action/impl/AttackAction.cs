using coregame.engine.ctx;
using coregame.engine.mapobject.impl;

namespace coregame.engine.action.impl
{
    /// <summary>
    /// One ordinary blow: the target rolls dodge and crit against the attacker and loses the
    /// damage left after armor. Blows by or at the hero feed skill energy for this turn.
    /// </summary>
    public class AttackAction
    {
        private readonly Character _attacker;
        private readonly Character _target;

        public AttackAction(Character attacker, Character target)
        {
            _attacker = attacker;
            _target = target;
        }

        public Chainable Apply(Context ctx)
        {
            var damage = _target.CalculateDamage(_attacker, ctx);
            var chain = ctx.Renderer.Attack(_attacker.Location, _target.Location, damage, _attacker.AttackType())
                .Then(_target.IncreaseHp(-damage.Value, ctx));

            if (_attacker == ctx.Hero)
            {
                if (_target.IsAlive())
                {
                    ctx.SkillManager.OnAttack();
                }
                else
                {
                    ctx.SkillManager.OnKill();
                }
            }
            else if (_target == ctx.Hero && damage.Value > 0)
            {
                ctx.SkillManager.OnGetDamage();
            }

            return chain;
        }
    }
}
