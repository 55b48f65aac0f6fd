/*
 * Boss abilities built from JSON config. FromJson chooses the subclass from the type field, and
 * each skill keeps its own counters. Turn receives the owning boss and returns the steps to show,
 * changing the map as it goes; Setup lets a skill prepare with the boss before use. The fountain
 * and net skills run on a cooldown and spawn objects on the hero's tile and on random clear tiles
 * near the boss. The mirage skill moves the boss and places copies when its trigger is active.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.action;
using coregame.engine.action.impl;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using coregame.engine.mapobject.boss.skill.trigger;
using Action = coregame.engine.ext.Action;
using Q = coregame.engine.ext.Q;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.boss.skill
{
    public abstract class BossSkill
    {
        protected BossSkill()
        {
        }

        public static BossSkill FromJson(JSONNode config)
        {
            string type = config["type"].Value;

            if (type == "summon")
                return new BossSkillSummon(config);
            if (type == "fountain")
                return new BossSkillFountain(config);
            if (type == "net")
                return new BossSkillNet(config);
            if (type == "spawn")
                return new BossSkillSpawn(config);
            if (type == "split")
                return new BossSkillSplit(config);
            if (type == "sniper")
                return new BossSkillSniper(config);
            if (type == "teleport")
                return new BossSkillTeleport(config);
            if (type == "zeus")
                return new BossSkillZeus(config);
            if (type == "mirage")
                return new BossSkillMirage(config);
            if (type == "push")
                return new BossSkillPush(config);

            throw new System.InvalidOperationException("Unknown boss skill type: " + type);
        }

        public abstract Chainable Turn(Boss owner, Context ctx);

        public virtual void Setup(Boss boss) {}
    }

    public class BossSkillFountain : BossSkill
    {
        private readonly int _amount;
        private readonly int _radius;
        private readonly int _cooldown;
        private readonly int _lifetime;
        private readonly int _damage;
        /// <summary>
        /// Turns left before the next spawn. It starts at 0, so the first Turn spawns.
        /// </summary>
        private int _waitMoves;

        public BossSkillFountain(JSONNode config)
        {
            _amount = config["amount"].AsInt;
            _radius = config["radius"].AsInt;
            _cooldown = config["cooldown"].AsInt;
            _lifetime = config["lifetime"].AsInt;
            _damage = config["damage"].AsInt;
        }

        public override Chainable Turn(Boss owner, Context ctx)
        {
            var chain = ctx.Renderer.Empty();

            if (_waitMoves == 0)
            {
                var clearTiles = ctx.PathFinder.GetTilesInRadius(owner.Location, _radius).Where(TileExt.Clear).ToList();
                // The first fountain always lands on the hero's tile, even if that tile is not
                // clear. The rest go to distinct random clear tiles within the radius, stopping
                // early when none remain. With amount 3 and only one clear tile, two fountains
                // appear.
                chain.Then(SpawnFountain(ctx.Hero.Location, ctx));

                for (var i = 0; i < _amount - 1; i++)
                {
                    if (clearTiles.Count == 0)
                        break;
                    var tile = ctx.RandomItem(clearTiles);
                    clearTiles.Remove(tile);
                    chain.Then(SpawnFountain(tile, ctx));
                }

                // After a spawn the counter restarts at cooldown - 1. With cooldown 3, the skill
                // spawns on one turn, waits two turns and spawns on the third. With cooldown 1, it
                // spawns every turn.
                _waitMoves = _cooldown - 1;
            }
            else
            {
                _waitMoves--;
            }

            return chain;
        }

        private Chainable SpawnFountain(Tile location, Context ctx)
        {
            // Picks one of three colours at random and shows the fountain, then clears fog on its
            // tile only.
            return new Fountain(ctx.RandomItem(Colors), location, _lifetime, _damage).Show(ctx).Then(Action.OpenMap(location, 0, true));
        }

        private static readonly List<int> Colors = new List<int> {ColorableObject.Red, ColorableObject.Orange, ColorableObject.Green};
    }

    public class BossSkillMirage : BossSkill
    {
        private readonly Trigger _trigger;
        private readonly int _radius;
        private readonly int _amount;

        public BossSkillMirage(JSONNode config)
        {
            _trigger = Trigger.FromJson(config["trigger"]);
            _radius = config["radius"].AsInt;
            _amount = config["amount"].AsInt;
        }

        public override void Setup(Boss boss)
        {
            _trigger.Setup(boss);
        }

        public override Chainable Turn(Boss owner, Context ctx)
        {
            var chain = Q.Null;

            // Needs at least two clear tiles from the random pick. The first becomes the boss's
            // new place and the rest get mirages, so amount 4 gives one teleport and up to three
            // mirages.
            if (_trigger.IsActive(owner))
            {
                var spawnPoints = owner.Location.Qu.Circle(_radius).Tiles(TileExt.Clear).TakeRandom(_amount);
                if (spawnPoints.Count > 1)
                {
                    var newLocation = spawnPoints[0];
                    spawnPoints.RemoveAt(0);

                    var oldLocation = owner.Location;
                    
                    // The model position changes at once. The chain then shows a stun effect at
                    // the old tile, hides the boss, waits half a second, shows the effect at the
                    // new tile and shows the boss there.
                    owner.MoveToLocation(newLocation);
                    chain.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun", 0, 0, 0), oldLocation)).Then(owner.Hide(ctx)).Then(ctx.Renderer.Wait(0.5)).Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun", 0, 0, 0), newLocation)).Then(owner.Show(ctx));

                    foreach (var spawnPoint in spawnPoints)
                    {
                        chain.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun", 0, 0, 0), spawnPoint)).Then(owner.CreateMirage(spawnPoint, ctx));
                    }
                }
            }

            return chain;
        }
    }

    public class BossSkillNet : BossSkill
    {
        private readonly int _amount;
        private readonly int _radius;
        private readonly int _cooldown;
        private readonly int _lifetime;

        /// <summary>
        /// Holds three states. Below zero waits until every net on the map is gone, zero spawns,
        /// and above zero counts down.
        /// </summary>
        private int _waitMoves;

        public BossSkillNet(JSONNode config)
        {
            _amount = config["amount"].AsInt;
            _radius = config["radius"].AsInt;
            _cooldown = config["cooldown"].AsInt;
            _lifetime = config["lifetime"].AsInt;
        }

        public override Chainable Turn(Boss owner, Context ctx)
        {
            var chain = ctx.Renderer.Empty();

            if (_waitMoves < 0)
            {
                // The cooldown starts once no Net objects remain. With cooldown 2: after a spawn
                // the counter stays at -1 while nets exist. The first turn with no nets sets it to
                // 1, the next turn drops it to 0, and the turn after that spawns.
                if (!coregame.engine.clinq.Map.Q.Filter(MapObjectType.Net).Exists())
                {
                    _waitMoves = _cooldown - 1;
                }
            }
            else if (_waitMoves == 0)
            {
                var clearTiles = ctx.PathFinder.GetTilesInRadius(owner.Location, _radius).Where(TileExt.Clear).ToList();
                // As with fountains, the first net goes on the hero's tile and the others go on
                // distinct random clear tiles within the radius.
                chain.Then(SpawnNet(ctx.Hero.Location, ctx));

                for (var i = 0; i < _amount - 1; i++)
                {
                    if (clearTiles.Count == 0)
                        break;
                    var tile = ctx.RandomItem(clearTiles);
                    clearTiles.Remove(tile);
                    chain.Then(SpawnNet(tile, ctx));
                }

                _waitMoves = -1;
            }
            else
            {
                _waitMoves--;
            }

            return chain;
        }

        private Chainable SpawnNet(Tile location, Context ctx)
        {
            return new Net(ctx.RandomItem(Colors), location, _lifetime).Show(ctx).Then(Action.OpenMap(location, 0, true));
        }

        private static readonly List<int> Colors = new List<int> {Net.Red, Net.Orange, Net.Green};
    }
}
