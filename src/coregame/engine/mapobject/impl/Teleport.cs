/*
 * A teleport moves the hero to configured target coordinates. It is active from the start when no
 * item is required (requiredItem 0); otherwise it activates on the first turn the inventory holds
 * that item. A one-time teleport removes itself on use.
 */
using coregame.engine.ctx;
using UnityEngine;
using utils.SimpleJSON;
using coregame.engine.tile;
using coregame.engine.effect;

namespace coregame.engine.mapobject.impl {
    public class Teleport : StaticItem {
        private int _requiredItem;
        private int _targetX;
        private int _targetY;
        private bool _onetime; // Remove teleport after first use
        public bool Active;

        public Teleport(JSONNode config, JSONNode proto) : base(config, proto) {
            _requiredItem = config["requiredItem"].AsInt;
            _targetX = config["target"].AsArray[0].AsInt;
            _targetY = config["target"].AsArray[1].AsInt;
            _onetime = config["onetime"].AsBool;
            Active = (_requiredItem == 0);
        }

        public override Chainable Turn(Context ctx) {
            // The inventory is checked each turn until activation, and after that Turn only
            // returns an empty chainable.
            if (!Active && ctx.Inventory.GetAmount(_requiredItem) > 0) {
                Active = true;
                return ctx.Renderer.UpdateMapObject(this);
            }
            return ctx.Renderer.Empty();
        }

        /// <summary>
        /// The hero is moved in the model first, and then the animation is chained. It plays an
        /// effect at the source, hides the hero, waits half a second, removes a one-time teleport,
        /// moves the camera, shows the hero, opens the map around the destination and plays the
        /// effect there.
        /// </summary>
        public Chainable Transfer(Context ctx) {
            Tile destination = ctx.GetTileOrNullAt(_targetX, _targetY);
            ctx.Hero.MoveToLocation(destination);
            Chainable result =
                ctx.Renderer.ShowEffect(new AniEffect("ani.stun", 0), Location)
                   .Then(ctx.Hero.Hide(ctx))
                   .Then(ctx.Renderer.Wait(0.5f));
            if (_onetime) {
                Location.RemoveObject(this);
                result.Then(Hide(ctx));
            }

            result.Then(ctx.Renderer.CameraMove(_targetX, _targetY))
                  .Then(ctx.Hero.Show(ctx))
                  .Then(engine.ext.Action.OpenMap(destination, 1))
                  .Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun", 0), destination));
            return result;
        }

        public override MapObjectType GetMapObjectType() {
            return MapObjectType.Teleport;
        }
    }
}
