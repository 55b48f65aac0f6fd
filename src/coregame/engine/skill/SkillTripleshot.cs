/*
 * Shoots up to three random enemies within a radius in a single power attack. PvE targets monsters
 * around ctx.Me and returns an empty chain when none is in range. PvP targets enemy fighters,
 * returns null without clearing the charge when none is in range, and otherwise recharges the
 * owner's skill at the kill rate if any target died.
 */
using System.Linq;
using coregame.engine.action;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.pvp;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillTripleshot : Skill
    {
        private readonly int _damage;
        private readonly int _radius;

        public SkillTripleshot(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _damage = a[0].AsInt;
            _radius = a[1].AsInt;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Tripleshot;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            // Random(3) can return fewer than three targets, down to none, which the count check
            // below handles.
            var targets = ctx.Me.Qu.Circle(_radius).Filter(MapObjectType.Monster).Random(3);
            return targets.Count == 0 ? ctx.Renderer.Empty() : PowerAttack.Apply(ctx.Hero, targets, AttackType.Tripleshot, _damage, ctx);
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var targets = owner.Location.Qu.Circle(_radius).PvpEnemy(owner.Team).Random(3);
            if (targets.Count == 0) return null;
            Amount = 0;

            // Cast turns the fighter list into the MapObject list that PowerAttack.Apply takes.
            var chain = ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(PowerAttack.Apply(owner, targets.Cast<MapObject>().ToList(), AttackType.Tripleshot, _damage, ctx));
            // One dead target among the three is enough for the kill recharge.
            var kill = targets.Any(t => !t.IsAlive());
            chain.Then(owner.Skill.AddForPvp(kill ? ctx.SkillManager.KillRecharge : ctx.SkillManager.AttackRecharge, ctx));
            return chain;
        }
    }
}
