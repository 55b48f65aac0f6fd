/*
 * A static map item picked up on its turn: one unit goes to the inventory, and the item leaves its
 * location and hides.
 */
using coregame.engine.ctx;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl
{
    public class Collectable : StaticItem
    {
        public Collectable(JSONNode config, JSONNode proto) : base(config, proto)
        {
        }

        public override Chainable Turn(Context ctx)
        {
            // Each pickup adds exactly one unit, keyed by this item's TypeId.
            ctx.Inventory.Put(TypeId, 1);
            Location.RemoveObject(this);
            return Hide(ctx);
        }
        
        public override MapObjectType GetMapObjectType()
        {
            return MapObjectType.Collectable;
        }
    }
}
