using System.Collections.Generic;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.pvp;

namespace coregame.engine.action
{
    /// <summary>
    /// A skill shot: a fixed damage to each target that no armor, dodge or crit changes. The shots
    /// play together, after the optional sound, and the returned chain goes on once all have ended.
    /// </summary>
    public static class PowerAttack
    {
        public static Chainable Apply(MapObject attacker, List<MapObject> targets, AttackType type, int damage,
            Context ctx, SoundEffect sound = null)
        {
            var chain = sound == null ? ctx.Renderer.Empty() : ctx.Renderer.ShowEffect(sound);
            var shots = new List<Chainable>();
            foreach (var target in targets)
            {
                if (target is Fighter fighter)
                {
                    var shown = damage > fighter.Health ? fighter.Health : damage;
                    shots.Add(ctx.Renderer.Attack(attacker.Location, target.Location, new Damage(shown), type)
                        .Then(fighter.IncreaseHp(-damage, attacker as Fighter, ctx)));
                    continue;
                }

                var character = (Character) target;
                // The number shown is what the target actually loses.
                var value = damage > character.Health ? character.Health : damage;
                shots.Add(ctx.Renderer.Attack(attacker.Location, target.Location, new Damage(value), type)
                    .Then(character.IncreaseHp(-damage, ctx)));

                if (attacker == ctx.Hero)
                {
                    if (character.IsAlive())
                    {
                        ctx.SkillManager.OnAttack();
                    }
                    else
                    {
                        ctx.SkillManager.OnKill();
                    }
                }
                else if (target == ctx.Hero)
                {
                    ctx.SkillManager.OnGetDamage();
                }
            }

            return chain.WhenAll(shots.ToArray());
        }
    }
}
