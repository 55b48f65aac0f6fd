/*
 * A mine arms when ctx.Me comes within its aggressivity range and highlights the tiles in its
 * radius with a countdown. It then explodes, damaging each character on those tiles and removing
 * walls, and finally removes and hides itself.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.tile;
using coregame.model.tile;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
    public class Trap : StaticItem {
        private int _damage;
        private int _radius;
        private int _aggressivity;
        private int _timeout;
        /// <summary>
        /// -1 means unarmed. Once armed, the timer counts down each turn, and the blast happens on
        /// the turn it reaches 0.
        /// </summary>
        private int _timer = -1;

        public Trap(JSONNode config, JSONNode proto) : base(config, proto) {
            _damage = proto["damage"].AsInt;
            _radius = proto["radius"].AsInt;
            _aggressivity = proto["aggressivity"].AsInt;
            _timeout = proto["timeout"].AsInt;
        }

        public override Chainable Turn(Context ctx) {
            Chainable result = ctx.Renderer.Empty();
            if (_timer == -1) {
                if (ctx.PathFinder.IsWithinRadiusLinear(Location, ctx.Me, _aggressivity)) {
                    // Setting timeout + 1 lets the decrement below leave exactly timeout in the
                    // same turn. With timeout 3, the arming turn shows 3, the next turns show 2
                    // and 1, and the third turn after arming explodes. With timeout 0, it explodes
                    // on the arming turn.
                    _timer = _timeout + 1;
                    result.Then(engine.ext.Action.OpenMap(Location, _radius, false));
                    foreach (Tile t in ctx.PathFinder.GetTilesInRadius(Location, _radius)) {
                        result.Then(t.SetHighlight(_timeout, Id, ctx));
                    }
                }
            }

            if (_timer != -1) {
                _timer--;
                if (_timer > 0) {
                    foreach (Tile t in ctx.PathFinder.GetTilesInRadius(Location, _radius)) {
                        result.Then(t.SetHighlight(_timer, Id, ctx));
                    }
                } else {
                    result.Fork(ctx.Renderer.ShowEffect(SoundEffect.Mine));
                    foreach (Tile t in ctx.PathFinder.GetTilesInRadius(Location, _radius)) {
                        // Each tile's highlight is cleared with the blast animation forked
                        // alongside, and wall removal uses the trap tile's base asset key.
                        result.Then(t.SetHighlight(0, Id, ctx).Fork(ctx.Renderer.ShowEffect(new AniEffect("ani.blast", 0), t)));
                        if (t.TerrainType == TerrainType.Wall) {
                            result.Then(t.RemoveWall(Location.AssetKeyBase, ctx));
                        }

                        t.Qu.ForEach(o => {
                            if (o is Character c) {
                                // Damage is forked per character, so the hits play in parallel
                                // with the blast sequence.
                                result.Fork(c.IncreaseHp(-_damage, ctx));
                            }
                        });
                    }

                    Location.RemoveObject(this);
                    result.Then(Hide(ctx));
                }
            }

            return result;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.Trap;
        }
    }
}
