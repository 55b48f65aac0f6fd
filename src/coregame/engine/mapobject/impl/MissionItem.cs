/*
 * A static map item offered to the mission manager on its turn, but only while the hero shares its
 * location.
 */
using coregame.engine.ctx;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl
{
    public class MissionItem : StaticItem
    {
        public MissionItem(JSONNode config, JSONNode proto) : base(config, proto)
        {
        }

        public override Chainable Turn(Context ctx)
        {
            var hero = ctx.Hero;
            // The offer is made only when the hero is on this location; if the offer returns
            // false, the item stays in place.
            if (hero.Location == Location && ctx.MissionMgr.OfferMissionObject(ctx, TypeId))
            {
                Location.RemoveObject(this);
                // The hide chain runs first, then the KinoManager OnDie chain for this Id.
                return Hide(ctx).Then(ctx.KinoManager.OnDie(Id, ctx));
            }
            
            // In every other case an empty chain is returned.
            return ctx.Renderer.Empty();
        }
        
        public override MapObjectType GetMapObjectType()
        {
            return MapObjectType.MissionItem;
        }
    }
}
