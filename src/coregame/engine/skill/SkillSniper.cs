/*
 * Fires a single power shot at one enemy within a radius. PvE picks a random monster around ctx.Me
 * and returns an empty chain when none is in range. PvP picks the enemy with the lowest health,
 * returns null without clearing the charge when none is in range, and otherwise recharges the
 * owner's skill at the kill rate if the shot left the target dead, else at the attack rate.
 */
using System.Collections.Generic;
using coregame.engine.action;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.pvp;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillSniper : Skill
    {
        private readonly int _damage;
        private readonly int _radius;
        
        public SkillSniper(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _damage = a[0].AsInt;
            _radius = a[1].AsInt;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Sniper;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            MapObject target = ctx.Me.Qu.Circle(_radius).Filter(MapObjectType.Monster).Random();
            return target != null 
                ? PowerAttack.Apply(ctx.Hero, new List<MapObject>(){target}, AttackType.Sniper, _damage, ctx) 
                : ctx.Renderer.Empty();
        }

        public override Chainable Tick(Context ctx)
        {
            return null;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            // MaxBy on negated health selects the minimum: among fighters with 40, 15 and 90
            // health it picks the one with 15.
            var target = owner.Location.Qu.Circle(_radius).PvpEnemy(owner.Team).MaxBy(f => -f.Health);
            if (target == null) return null;
            Amount = 0;
            
            var chain = ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(PowerAttack.Apply(owner, new List<MapObject>(){target}, AttackType.Sniper, _damage, ctx));
            // Liveness is checked after the attack is built into the chain, and it alone chooses
            // between kill and attack recharge.
            var kill = !target.IsAlive();
            chain.Then(owner.Skill.AddForPvp(kill ? ctx.SkillManager.KillRecharge : ctx.SkillManager.AttackRecharge, ctx));
            return chain;
        }
    }
}
