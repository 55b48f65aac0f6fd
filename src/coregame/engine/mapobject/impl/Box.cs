/*
 * Non-steppable container that, when opened, disappears and either spawns its content prototype on
 * its tile, passing its rewards to a spawned Character, or shows those rewards directly; its own
 * turn does nothing.
 */
using System;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.pool;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;

namespace coregame.engine.mapobject.impl {
public class Box : StaticItem {
	private Rewards _rewards;
	private int contentId;

	public Box(JSONNode config, JSONNode proto) : base(config, proto) {
		contentId = config["contentPrototypeId"].AsInt;
		_rewards = new Rewards(config["rewards"]);
		Steppable = false;
	}

	public Chainable Open(Context ctx) {
		var result = Hide(ctx)
			.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), Location));
		Location.RemoveObject(this);
		ctx.StatMgr.AddBox(Id);
		// A contentPrototypeId of 0 means no content, so the rewards are shown instead.
		if (contentId != 0) {
			var obj = FromJson(ctx.GetPrototype(contentId));
			if (obj is Character) {
				((Character) obj).SetRewards(_rewards);
			}
			obj.MoveToLocation(Location);
			result.Then(obj.Show(ctx));
		} else {
			result.Then(_rewards.ShowRewards(Location, ctx));
		}
		return result;
	}
	public override Chainable Turn(Context ctx) {
		return ctx.Renderer.Empty();
	}

	public override MapObjectType GetMapObjectType() {
		return MapObjectType.Box;
	}
}
}
