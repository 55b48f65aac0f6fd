/*
 * Hits one random monster or PvP enemy within a radius with a poison power attack and leaves a
 * damage-over-time effect on it. In PvE the effect is a poison boost added after the strike. In
 * PvP it is a ModPoison that is initialised and ticked at once, then kept in _mods so Tick can
 * advance it on later turns until its cooldown hits zero. PvP casts also clear the charge and
 * recharge the owner's skill at the kill or attack rate.
 */
using System.Collections.Generic;
using coregame.engine.action;
using coregame.engine.boost.impl;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.pvp;
using coregame.pvp.fmod;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillPoison : Skill
    {
        private int _radius;
        private int _moves;
        private int _damage;
        /// <summary>
        /// Holds the PvP poison mods still running; Tick removes each one once its cooldown reaches
        /// zero.
        /// </summary>
        private List<ModPoison> _mods = new List<ModPoison>();

        public SkillPoison(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _radius = a[0].AsInt;
            _moves = a[1].AsInt;
            _damage = a[2].AsInt;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Poison;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            MapObject monster = ctx.Me.Qu.Circle(_radius).Filter(MapObjectType.Monster).Random();
            if (monster != null)
            {
                var boost = new BoostPoison(_moves, _damage, (Character)monster);
                // The boost is chained after the strike, so it lands only once the attack sequence
                // has played.
                return PowerAttack.Apply(ctx.Hero, new List<MapObject>(){monster}, AttackType.Poison, _damage, ctx, SoundEffect.Stun).Then(((Character)monster).AddBoost(boost, ctx));
            }

            // With no monster in range an empty chain is returned, whereas PvpApply returns null
            // in the same case.
            return ctx.Renderer.Empty();
        }

        public override Chainable Tick(Context ctx)
        {
            var all = ctx.Renderer.Empty();
            // Iterating backwards keeps indices valid while expired mods are removed.
            for (var i = _mods.Count - 1; i >= 0; i--)
            {
                all.Fork(_mods[i].Tick(ctx));
                if(_mods[i].Cooldown == 0) _mods.RemoveAt(i);
            }

            return all;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var target = owner.Location.Qu.Circle(_radius).PvpEnemy(owner.Team).Random();
            if (target == null) return null;
            Amount = 0;

            var result = ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam);
            
            var kill = false;
            result.Then(PowerAttack.Apply(owner, new List<MapObject>(){target}, AttackType.Poison, _damage, ctx,
                SoundEffect.Stun));
            // The mod lasts _moves + 1 and gets its first tick immediately after Init.
            var mod = new ModPoison(target, PvpOwner, _moves + 1, _damage);
            result.Fork(mod.Init(ctx).Then(mod.Tick(ctx)));
            // A single target decides the recharge: the kill rate if it is dead after the attack,
            // else the attack rate.
            if (!target.IsAlive()) kill = true;
            _mods.Add(mod);
            result.Then(owner.Skill.AddForPvp(kill ? ctx.SkillManager.KillRecharge : ctx.SkillManager.AttackRecharge, ctx));
            
            return result.Then(ctx.Renderer.Wait(0.3));
        }
    }
}
