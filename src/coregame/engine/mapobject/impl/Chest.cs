/*
 * A chest unlocks once the inventory holds its key. When the hero stands on it and the mission
 * manager accepts it, it gives its rewards. Unlocking makes the chest steppable and refreshes the
 * map flags. Pickup removes the chest and chains hide, rewards and the die scene.
 */
using coregame.engine.ctx;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
	public class Chest : StaticItem {
		public bool Locked;

		readonly int _keyId;
		readonly Rewards _rewards;

		public Chest(JSONNode config, JSONNode proto) : base(config, proto) {
			_keyId = proto["keyPrototypeId"].AsInt;
			_rewards = new Rewards(config["rewards"]);
			// A key id of 0 means no key is needed, so the chest starts unlocked.
			Locked = _keyId != 0;
		}

		public override Chainable Turn(Context ctx) {
			var result = ctx.Renderer.Empty();

			if (Locked && ctx.Inventory.GetAmount(_keyId) > 0) {
				Locked = false;
				Steppable = true;
				MapManager.UpdateFlags(this);
				result.Then(ctx.Renderer.UpdateMapObject(this));
			}

			var hero = ctx.Hero;
			// The result of OfferMissionObject decides whether the chest is opened.
			if (hero.Location == Location && ctx.MissionMgr.OfferMissionObject(ctx, TypeId)) {
				Location.RemoveObject(this);
				result.Then(Hide(ctx))
					.Then(_rewards.ShowRewards(Location, ctx))
					.Then(ctx.KinoManager.OnDie(Id, ctx));
			}

			return result;
		}

		public override MapObjectType GetMapObjectType() {
			return MapObjectType.Chest;
		}
	}
}
