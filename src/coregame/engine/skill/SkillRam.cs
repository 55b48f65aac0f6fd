/*
 * Rams enemies on the side of the caster with the most pushable targets, damaging them and shoving
 * survivors away in that direction. GetEffect tries the four axis directions, starting from a
 * random one, and GetTargets finds enemies on the three adjacent tiles across that side, each with
 * a landing tile. The direction with the most targets, capped at _power, wins. Up to _power of its
 * targets are hit in random order, and survivors are moved with a push animation. PvE excludes
 * snake parts; PvP targets enemy fighters and clears the charge only when some direction had
 * targets.
 */
using System;
using System.Collections.Generic;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using coregame.pvp;
using utils.lang;
using utils.SimpleJSON;

namespace coregame.engine.skill
{
    public class SkillRam : Skill
    {
        private int _dist;
        private int _power;
        private int _damage;

        /// <summary>
        /// Indexes the four unit directions: 0 is +x, 1 is +y, 2 is -x and 3 is -y. The push effect
        /// is rotated by index times 90 degrees.
        /// </summary>
        private static int[] _x = new int[]
        {
            1, 0, -1, 0
        };
        
        private static int[] _y = new int[]
        {
            0, 1, 0, -1
        };

        public SkillRam(JSONNode config) : base(config)
        {
            var a = config["params"].AsArray;
            _dist = a[0];
            _power = a[1];
            _damage = a[2];
        }

        public override SkillType GetSkillType()
        {
            return SkillType.Ram;
        }

        protected override Chainable ApplyInternal(Context ctx)
        {
            return GetEffect(ctx.Hero.Location,
                   t => t.Qu.Filter(MapObjectType.Monster).Filter(o => o.GetMapObjectType() != MapObjectType.SnakeHead && o.GetMapObjectType() != MapObjectType.SnakeTail).Any(),
                   ctx
            ) 
            ?? ctx.Renderer.Empty();
        }

        private Chainable GetEffect(Tile location, Func<Tile, MapObject> enemyFinder, Context ctx, Fighter owner = null)
        {
            var len = -1;
            var dir = -1;
            List<Pair<MapObject, Tile>> targets = null;
            // Ties keep whichever direction is checked first, so the random start offset varies
            // which side wins a tie.
            var add = ctx.RandomInt(4);
            
            for (var i = 0; i < 4; i++)
            {
                var res = GetTargets(location, _x[(i + add) % 4], _y[(i + add) % 4], enemyFinder, ctx);
                var r = res.Count;
                if (r <= 0) continue;
                // Counts above _power are capped, so with _power 2 a side holding 3 targets ties
                // with one holding 2, and the side checked earlier stays.
                if (r > _power) r = _power;
                if (r <= len) continue;
                dir = (i + add) % 4;
                len = r;
                targets = res;
            }
            // Returns null when no direction has a target; ApplyInternal turns that into an empty
            // chain.
            if (targets == null) return null;
            
            var chain = ctx.Renderer.ShowEffect(new PushEffect(dir * 90), location);
            var c = targets.Count < _power ? targets.Count : _power;
            var hadTargets = false;
            for (var i = 0; i < c; i++)
            {
                // A random index is picked and removed each time, which chooses who gets rammed
                // when a side holds more than _power targets.
                var n = ctx.RandomInt(targets.Count);
                var target = targets[n];
                targets.RemoveAt(n);
                if (target.First is Enemy)
                {
                    var enemy = (Enemy)target.First;
                    ctx.Fork(enemy.IncreaseHp(-_damage, ctx));
                    // Killed targets are not moved or pushed. If all targets die, hadTargets stays
                    // false and no trailing wait is added.
                    if(!enemy.IsAlive()) continue;
                } else if (target.First is Fighter)
                {
                    var fighter = (Fighter)target.First;
                    ctx.Fork(fighter.IncreaseHp(-_damage, owner, ctx));
                    if(!fighter.IsAlive()) continue;
                }
                // An object that is neither Enemy nor Fighter takes no damage here but is still
                // moved and pushed.
                target.First.MoveToLocation(target.Second);
                chain.Fork(ctx.Renderer.PushEnemy(target.First, target.Second));
                hadTargets = true;
            }

            if (hadTargets) chain.Then(ctx.Renderer.Wait(0.2));

            return chain;
        }

        /// <summary>
        /// For direction (dx, dy), j from -1 to 1 covers the three tiles across the adjacent row;
        /// with dx 1 and dy 0 these are (x+1, y-1), (x+1, y) and (x+1, y+1). For each enemy found,
        /// the scan goes up to _dist tiles further out in that lane. It keeps the farthest
        /// steppable tile before the lane leaves the sea as the landing spot, and enemies with no
        /// landing tile are left out.
        /// </summary>
        private List<Pair<MapObject, Tile>> GetTargets(Tile location, int dx, int dy, Func<Tile, MapObject> enemyFinder, Context ctx)
        {
            int x = location.X;
            int y = location.Y;
            var targets = new List<Pair<MapObject, Tile>>();
            for (var j = -1; j < 2; j++)
            {
                var t = ctx.GetTileOrNullAt(x + dx + j * dy, y + dy + j * dx);
                if (t == null) continue;
                var enemy = enemyFinder(t);
                if (enemy == null) continue;
                Tile dest = null;
                for (var i = 0; i < _dist; i++)
                {
                    var t2 = ctx.GetTileOrNullAt(x + dx * (i + 2) + j * dy, y + dy * (i + 2) + j * dx);
                    // The lane ends at the first tile that is not sea, so the push never crosses
                    // land.
                    if (!t2.Sea()) break;
                    if (t2.CanStep()) dest = t2;
                }

                if (dest != null) targets.Add(new Pair<MapObject, Tile>(enemy, dest));
            }

            return targets;
        }

        public override Chainable Tick(Context ctx)
        {
            return null;
        }

        public override Chainable PvpApply(Context ctx, Fighter owner)
        {
            var chain = GetEffect(owner.Location, t => t.Qu.PvpEnemy(owner.Team).Any(), ctx, owner);
            if (chain != null)
            {
                Amount = 0;
                return ctx.Renderer.UpdateSkillNode(this, PvpOwner.Team != ctx.TargetTeam).Then(chain);
            }

            return null;
        }
    }
}
