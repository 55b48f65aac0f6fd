/*
 * A multi-tile boss is made of a head plus a chain of tail segments built from prototype ids. The
 * tails forward damage, boosts and liveness to the head, which holds the single health pool. Each
 * turn, when the head is awake, on the map and not stunned, it steps onto the tile chosen toward
 * the closest attackable hero-team target, and each tail takes the tile just vacated by the
 * segment ahead. Placement reserves _length cells through the map manager. A head can be split
 * into several heads at spawn (InitSplit) or into two later (SplitInTwo).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using utils.SimpleJSON;
using utils.lang;
using coregame.engine.ctx;
using coregame.engine.mapobject.pool;
using coregame.engine.clinq;
using coregame.engine.ext;
using coregame.engine.support;
using coregame.engine.boost;
using coregame.engine.tile;

namespace coregame.engine.mapobject.impl {
    public class SnakeHead : Boss {
        private readonly List<SnakeTail> _tails;
        private readonly int _length;
        private JSONNode _initTable;

        public SnakeHead(JSONNode config, JSONNode proto, ProtoPool protoPool) : base(config, proto) {
            _tails = proto["tails"].AsArray.Children.Select(c => new SnakeTail(protoPool[c], this)).ToList();
            _initTable = proto["initTable"];
            // _length counts the head plus every tail. With two tails it is 3, and the move and
            // spawn arrays put the head at index 0 and tail i-1 at index i.
            _length = _tails.Count + 1;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.SnakeHead;
        }

        public override Chainable Turn(Context ctx) {
            Chainable chainable = base.Turn(ctx);
            // A head that has just split (SplitInTwo) is off the map and must not move back onto it.
            if (!Awake || !_mOn) {
                return chainable;
            }

            if (IsStunned()) {
                return chainable;
            }

            // Check attack
            Pair<MapObject, Tile> targetPair = Map.Q.Filter(Team.Hero).Filter(a => Location.InRadius(a.Location, Aggressivity)).ClosestAttackable(Location, Radius);
            // Attack
            if (targetPair.First != null) {
                Tile closestTile = targetPair.Second;
                // The body does not move when the head already stands on the chosen tile or has no
                // movement speed.
                if(closestTile != Location && MovementSpeed > 0) {
                    Chainable[] chainables = new Chainable[_length];
                    // tmp carries the tile vacated by the segment ahead. For example, with the
                    // head at A moving to B and tails at C and D, the head ends at B, the tails at
                    // A and C, and D is freed.
                    Tile tmp = Location; 
                    // base.MoveToLocation moves only the head; the override would re-lay the whole
                    // body through MultyCellSpawn.
                    base.MoveToLocation(closestTile);
                    chainables[0] = ctx.Renderer.EnemyMove(this, closestTile);
                    for (int i = 1; i < _length; i++) {
                        SnakeTail tail = _tails[i-1];
                        Tile tmp2 = tail.Location;
                        tail.MoveToLocation(tmp);
                        chainables[i] = ctx.Renderer.EnemyMove(tail, tmp);
                        tmp = tmp2;
                    }

                    // All segment moves are joined with WhenAll so they animate together after the
                    // base turn.
                    chainable.WhenAll(chainables);
                }
            }

            return chainable;
        }

        /// <summary>
        /// Returns true when the head or any tail tile is inside the screen area for ctx.Me.
        /// </summary>
        public bool IsInsideScreenArea(Context ctx) {
            if (ctx.PathFinder.IsInsideScreenArea(ctx.Me, Location)) {
                return true;
            }

            foreach (SnakeTail t in _tails) {
                if (ctx.PathFinder.IsInsideScreenArea(ctx.Me, t.Location)) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// MultyCellSpawn supplies _length tiles for the destination, or null when they don't fit,
        /// in which case this throws. Tile 0 goes to the head and the rest go to the tails in
        /// order.
        /// </summary>
        public override void MoveToLocation(Tile destination) {
            List<Tile> spawn = MapManager.MultyCellSpawn(destination, _length);
            if (spawn == null) {
                throw new InvalidOperationException("Not enough space");
            }
            
            base.MoveToLocation(spawn[0]);
            for (int i = 1; i < _length; i++) {
                _tails[i - 1].MoveToLocation(spawn[i]);
            }
        }

        /// <summary>
        /// Table rows are tried in ascending hp order, and the first row whose hp is at least the
        /// current Health decides the split. Each split entry is [protoId, flag]. Heads with flag 1
        /// keep their prototype health, which is subtracted from this head's Health, and heads with
        /// flag 0 share the remainder. This head is placed at the tile only when no row matches.
        /// </summary>
        public void InitSplit(Tile tile, ProtoPool protoPool) {
            foreach (JSONNode config in _initTable.AsArray.Children.OrderBy(c => c["hp"].AsInt)) {
                if (Health <= config["hp"].AsInt) {
                    List<Pair<int, bool>> pairs = config["split"].AsArray.Children.Select(c => new Pair<int, bool>(c.AsArray[0].AsInt, c.AsArray[1].AsInt == 1)).ToList();
                    foreach (Pair<int, bool> p in pairs.Where(c => c.Second)) {
                        SnakeHead head = new SnakeHead(null, protoPool[p.First], protoPool);
                        head.MoveToLocation(tile);
                        Health -= head.Health;
                    }

                    List<int> sharedHeads = pairs.Where(c => !c.Second).Select(c => c.First).ToList();
                    while (sharedHeads.Count > 0) {
                        // The remainder is divided again after each head, so Health 100 shared by
                        // three heads gives 33, then 67/2 = 33, then 34/1 = 34. The total is kept,
                        // and the last head gets the rounding.
                        int split = Health / sharedHeads.Count;
                        SnakeHead head = new SnakeHead(null, protoPool[sharedHeads[0]], protoPool);
                        head.MoveToLocation(tile);
                        head.Health = split;
                        Health -= split;
                        sharedHeads.RemoveAt(0);
                    }
                    return;
                }
            }
            MoveToLocation(tile);
        }

        /// <summary>
        /// This takes the whole snake off its tiles, then creates two heads from the first two
        /// prototype ids at this head's location. Health is split as Health/2 and the rest, so 7
        /// becomes 3 and 4. This snake is hidden while both new heads are shown.
        /// </summary>
        public Chainable SplitInTwo(List<int> protoIds, Context ctx) {
            Location.RemoveObject(this);
            foreach (SnakeTail t in _tails) {
                t.Location.RemoveObject(t);
            }

            SnakeHead head1 = new SnakeHead(null, ctx.GetPrototype(protoIds[0]), ctx._protoPool);
            head1.MoveToLocation(Location);
            head1.Health = Health / 2;
            SnakeHead head2 = new SnakeHead(null, ctx.GetPrototype(protoIds[1]), ctx._protoPool);
            head2.MoveToLocation(Location);
            head2.Health = Health - Health / 2;
            return Hide(ctx).Fork(head1.Show(ctx)).Fork(head2.Show(ctx));
        }

        /// <summary>
        /// Show and Hide fork every tail's animation alongside the head's.
        /// </summary>
        public override Chainable Show(Context ctx) {
            return base.Show(ctx).ForkAll(_tails.Select(t => t.Show(ctx)));
        }

        public override Chainable Hide(Context ctx) {
            return base.Hide(ctx).ForkAll(_tails.Select(t => t.Hide(ctx)));
        }

        /// <summary>
        /// A dead head ignores the change. Otherwise health is clamped between MinHealth() and
        /// MaxHealth. On death, the kill is offered to missions and every segment leaves its tile,
        /// then hide, rewards and the kino death are chained. If the head is still alive, it only
        /// redraws.
        /// </summary>
        public override Chainable IncreaseHp(int value, Context ctx) {
            if (!IsAlive()) {
                return ctx.Renderer.Empty();
            }

            Chainable chainable = ctx.Renderer.Empty();
            if (Location.FogOfWar) {
                ctx.Then(engine.ext.Action.OpenMap(Location, 0));
            }

            int prevHp = Health;
            Health += value;
            if (Health > MaxHealth) {
                Health = MaxHealth;
            }

            if (Health < MinHealth()) {
                Health = MinHealth();
            }

            chainable.Then(OnHpChanged(prevHp, Health, ctx));
            if (!IsAlive()) {
                ctx.MissionMgr.OfferMissionObject(ctx, TypeId);
                Location.RemoveObject(this);
                foreach (SnakeTail t in _tails) {
                    t.Location.RemoveObject(t);
                }

                return chainable
                    .Then(Hide(ctx)
                        .Then(ShowRewards(ctx))
                        .Then(ctx.KinoManager.OnDie(Id, ctx)));
            }
            return chainable.Then(ctx.Renderer.UpdateMapObject(this));
        }
    }
}
