/*
 * Chains a lightning strike through up to a configured number of monsters or PvP enemies, each
 * picked at random within a radius of the previous hit, and builds the attack animation for every
 * hop. Pick does the hop-by-hop selection, and both ApplyInternal and PvpApply walk its result in
 * order. The first target takes the first configured damage, the second takes the second, and
 * every later target takes the third. The PvE path reports each hit or kill to the SkillManager;
 * the PvP path instead recharges the owner's skill once, at the kill rate if any target died.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillLightning : Skill
    {
        /// <summary>
        /// _count caps the number of hops. _radius limits each hop's distance from the caster on
        /// the first hop and from the previous target after that.
        /// </summary>
        private readonly int _count;
        private readonly int _radius;
        private readonly int _damage1;
        private readonly int _damage2;
        private readonly int _damage3;

        public SkillLightning(JSONNode config) : base(config)
        {
            // Params are read by position: hop count, radius, then the three damage values.
            var a = config["params"].AsArray;
            _count = a[0].AsInt;
            _radius = a[1].AsInt;
            _damage1 = a[2].AsInt;
            _damage2 = a[3].AsInt;
            _damage3 = a[4].AsInt;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Lightning;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            var all = Map.Q.Filter<Character>(MapObjectType.Monster).ToList();
            var targets = Pick(all, ctx.Me);
            if (targets.Count == 0) return ctx.Renderer.Empty(); 
            
            var chain = ctx.Renderer.Empty();
            var from = ctx.Me;
            var c = 0;
            foreach (var target in targets)
            {
                // With damages 30, 20 and 10, a four-target chain deals 30, 20, 10 and 10, because
                // the third value covers every target from the third on.
                var damage = c == 0 ? _damage1 : c == 1 ? _damage2 : _damage3;
                chain.Then(ctx.Renderer.Attack(from, target.Location, new Damage(damage), AttackType.Lightning).Then(target.IncreaseHp(-damage, ctx)));
                // The next bolt starts at this target, so the animation traces the chain hop by
                // hop.
                from = target.Location;
                // Each target reports separately, raising the next turn's energy gain to at least
                // the kill or attack recharge.
                if (target.IsAlive()) ctx.SkillManager.OnAttack(); else ctx.SkillManager.OnKill();
                c++;
            }
            
            return chain;
        }

        /// <summary>
        /// Greedy random walk: each step takes a random remaining object within _radius of the last
        /// pick and removes it from src, so no target repeats and the caller's list is changed. The
        /// loop stops early when nothing is in range, so with _count 3 and only one object in reach
        /// the result has one element.
        /// </summary>
        private List<T> Pick<T>(List<T> src, Tile from) where T : MapObject
        {
            var result = new List<T>();
            for (var i = 0; i < _count; i++)
            {
                var next = src.Where(s => s.Location.InRadius(from, _radius)).ToList().TakeRandom();
                if(next == null) break;
                result.Add(next);
                src.Remove(next);
                from = next.Location;
            }

            return result;
        }

        public override Chainable Tick(Context ctx)
        {
            return null;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var all = Map.Q.PvpEnemy(owner.Team).ToList();
            var targets = Pick(all, owner.Location);
            // When no enemy is reachable, null is returned and Amount is left untouched; otherwise
            // the charge is cleared.
            if (targets.Count == 0) return null; 
            Amount = 0;
            
            var chain = ctx.Renderer.Empty();
            var from = owner.Location;
            var c = 0;
            var kill = false;
            foreach (var target in targets)
            {
                var damage = c == 0 ? _damage1 : c == 1 ? _damage2 : _damage3;
                chain.Then(ctx.Renderer.Attack(from, target.Location, new Damage(damage), AttackType.Lightning).Then(target.IncreaseHp(-damage, owner, ctx)));
                from = target.Location;
                if (!target.IsAlive()) kill = true;
                c++;
            }
            
            // There is one recharge for the whole cast: the kill rate if any target was left dead,
            // else the attack rate.
            chain.Then(owner.Skill.AddForPvp(kill ? ctx.SkillManager.KillRecharge : ctx.SkillManager.AttackRecharge, ctx));
            
            return chain;
        }
    }
}
