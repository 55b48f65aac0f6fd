/*
 * Enchants one random monster or enemy fighter within a radius for a configured number of turns,
 * plus a chance of one extra turn. In PvE, the monster gets a shaman boost, the map is opened at
 * its location and its flags are updated. In PvP, a target already enchanted has its shaman mod
 * removed instead. Otherwise a new ModShaman is created and kept in _mods, and Tick advances it
 * until it is no longer active. No recharge is added to the owner's skill on either path.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.action;
using coregame.engine.boost.impl;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.pvp;
using coregame.pvp.fmod;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillShaman : Skill
    {
        private readonly int _radius;
        private readonly int _duration;
        private readonly double _extraMoveChance;
        private List<ModShaman> _mods = new List<ModShaman>();

        public SkillShaman(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _radius = a[0].AsInt;
            _duration = a[1].AsInt;
            _extraMoveChance = a[2].AsDouble;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Shaman;
        }

        /// <summary>
        /// Rolls the extra turn on each call through the shared Context.Instance rather than a
        /// passed context. With _duration 3 the result is 3, or 4 when RandomBool(_extraMoveChance)
        /// comes up true.
        /// </summary>
        private int Duration()
        {
            return _duration + (Context.Instance.RandomBool(_extraMoveChance) ? 1 : 0);
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            var chain = ctx.Renderer.ShowEffect(SoundEffect.Stun);
            // Only Enemy instances among the monsters in range are candidates, since the second
            // Filter narrows to that type.
            var monster = ctx.Me.Qu.Circle(_radius).Filter(MapObjectType.Monster).Filter<Enemy>(MapObjectType.Monster).Random();
            if (monster != null)
            {
                chain.Then(ext.Action.OpenMap(monster.Location, 1, true));
                chain.Then(monster.AddBoost(new BoostShaman(Duration()), ctx))
                     .Then(ctx.Renderer.ShowEffect(new AniEffect("ani.shaman.action"), ctx.Me));
                
                // Flags are updated for the chosen monster right after its boost is queued.
                MapManager.UpdateFlags(monster);
            }

            return chain;
        }

        public override Chainable Tick(Context ctx)
        {
            var all = ctx.Renderer.Empty();
            for (var i = _mods.Count - 1; i >= 0; i--)
            {
                var tick = _mods[i].Tick(ctx);
                // Tick may yield null here, so it is forked only when present. Mods are dropped
                // when they stop being Active rather than by cooldown.
                if (tick != null) all.Fork(tick);
                if(!_mods[i].Active) _mods.RemoveAt(i);
            }

            return all;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var target = owner.Location.Qu.Circle(_radius).PvpEnemy(owner.Team).Random();
            if (target == null) return null;
            Amount = 0;

            // Casting on an enchanted target removes its first shaman-type mod instead of stacking
            // another, and that mod is not looked up in or removed from _mods.
            if (target.IsEnchanted())
            {
                var mod = target.Mods.First(mm => mm.GetModType() == FModType.Shaman);
                return ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(mod.Remove(ctx)).Fork(ctx.Renderer.ShowEffect(SoundEffect.Stun)).Fork(ctx.Renderer.ShowEffect(new AniEffect("ani.shaman.action"), owner.Location));
            }

            // Duration is rolled separately for each cast.
            var modShaman = new ModShaman(PvpOwner, target, Duration());
            _mods.Add(modShaman);
            return ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(modShaman.Init(ctx)).Fork(ctx.Renderer.ShowEffect(SoundEffect.Stun)).Fork(ctx.Renderer.ShowEffect(new AniEffect("ani.shaman.action"), owner.Location));
        }
    }
}
