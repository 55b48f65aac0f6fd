/*
 * Sets fire to the area around the caster and delays each tile's burn animation in proportion to
 * its distance, so the flames spread outward. In PvE, a monster on an affected tile gets a fire
 * boost that burns right away, and a net on the caster's tile is untied. In PvP, each enemy
 * fighter in range gets a ModFire that is initialised and ticked at once, then kept in _mods. Tick
 * advances those mods on later turns until their cooldown reaches zero. A PvP cast also clears the
 * charge and recharges the owner's skill at the kill or attack rate.
 */
using System.Collections.Generic;
using coregame.engine.action;
using coregame.engine.boost.impl;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.pvp;
using coregame.pvp.fmod;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillNapalm : Skill
    {
        private int _damage;
        private int _radius;
        private int _duration;
        /// <summary>
        /// Holds the PvP fire mods that are still burning; Tick advances them and drops the ones
        /// whose cooldown reaches zero.
        /// </summary>
        private List<ModFire> _mods = new List<ModFire>();

        public SkillNapalm(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _damage = a[0].AsInt;
            _radius = a[1].AsInt;
            _duration = a[2].AsInt;
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Napalm;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            var chain = ctx.Renderer.ShowEffect(SoundEffect.Napalm);

            foreach (var tile in ctx.PathFinder.GetTilesForNapalm(ctx.Hero.Location, _radius))
            {
                var dist = ctx.PathFinder.GetLinearDistance(tile, ctx.Hero.Location);
                // Waits 0.12 per unit of linear distance, so a tile 3 away waits 0.36 before its
                // burn animation plays.
                var fork = ctx.Renderer.Wait(0.12 * dist).Then(ctx.Renderer.ShowEffect(new AniEffect("ani.burn"), tile));
                // Takes a single monster from the tile, or null when none stands there.
                var target = tile.Qu.Filter(MapObjectType.Monster).Any();
                if (target != null)
                {
                    var boost = new BoostFire(_duration, _damage, (Character)target);
                    fork.Then(((Character)target).AddBoost(boost, ctx)).Then(boost.DoBurn(ctx));
                    // Each burned monster reports a kill or an attack to the SkillManager for the
                    // next energy gain.
                    if (!((Character)target).IsAlive()) ctx.SkillManager.OnKill(); else ctx.SkillManager.OnAttack();
                }
                
                // Each tile's sequence is forked rather than chained, so all tiles animate
                // together, offset only by their delays.
                chain.Fork(fork);
            }

            var net = ctx.Me.Qu.Filter(MapObjectType.Net).Any();
            if(net != null) ctx.Fork(((Net)net).Untie(ctx));

            return chain.Then(ctx.Renderer.Wait(0.3));
        }

        public override Chainable Tick(Context ctx)
        {
            var all = ctx.Renderer.Empty();
            // Iterating backwards lets RemoveAt drop expired mods without skipping the next entry.
            for (var i = _mods.Count - 1; i >= 0; i--)
            {
                all.Fork(_mods[i].Tick(ctx));
                if(_mods[i].Cooldown == 0) _mods.RemoveAt(i);
            }

            return all;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var tiles = owner.Location.Qu.NapalmTiles(_radius);
            var fighters = tiles.PvpEnemy(owner.Team).ToList();
            // When no enemy stands in the area, null is returned and the charge is kept.
            if (fighters.Count == 0) return null;
            Amount = 0;

            var result = ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(ctx.Renderer.ShowEffect(SoundEffect.Napalm));
            
            tiles.ForEachTile(tile =>
            {
                var dist = ctx.PathFinder.GetLinearDistance(tile, owner.Location);
                var fork = ctx.Renderer.Wait(0.12 * dist).Then(ctx.Renderer.ShowEffect(new AniEffect("ani.burn"), tile));
                result.Fork(fork);
            });
            
            var kill = false;
            
            for (var i = fighters.Count - 1; i >= 0; i--)
            {
                var fighter = fighters[i];
                if (fighter == null) continue;
                // The mod is created with _duration + 1 and is ticked once right after Init below.
                var fire = new ModFire(fighter, PvpOwner, _duration + 1, _damage);
                result.Fork(fire.Init(ctx).Then(fire.Tick(ctx)));
                if (!fighter.IsAlive()) kill = true;
                // The mod is kept so later Tick calls go on burning this fighter.
                _mods.Add(fire);
            }

            result.Then(owner.Skill.AddForPvp(kill ? ctx.SkillManager.KillRecharge : ctx.SkillManager.AttackRecharge, ctx));
            
            return result.Then(ctx.Renderer.Wait(0.3));
        }
    }
}
