/*
 * A body segment of a snake boss has no health or turn of its own. Hits, damage calculation,
 * boosts and liveness checks are all forwarded to the parent head. Its Turn and Attack return
 * empty chainables, and the head moves it.
 */
using coregame.engine.ctx;
using coregame.engine.support;
using coregame.engine.boost;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
    public class SnakeTail : Enemy {
        private readonly SnakeHead _parent;

        /// <summary>
        /// The segment is built from the prototype only, with no config, and its parent is fixed
        /// for its lifetime.
        /// </summary>
        public SnakeTail(JSONNode proto, SnakeHead parent) : base(null, proto) {
            _parent = parent;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.SnakeTail;
        }

        public override Chainable IncreaseHp(int value, Context ctx) {
            return _parent.IncreaseHp(value, ctx);
        }

        public override Damage CalculateDamage(Character attacker, Context ctx) {
            return _parent.CalculateDamage(attacker, ctx);
        }

        public override Chainable AddBoost(Boost boost, Context ctx) {
            return _parent.AddBoost(boost, ctx);
        }

        public override bool IsAlive() {
            return _parent.IsAlive();
        }

        public override Chainable Turn(Context ctx) {
            return ctx.Renderer.Empty();
        }

        public override Chainable Attack(Context ctx) {
            return ctx.Renderer.Empty();
        }
    }
}
