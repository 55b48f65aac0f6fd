/*
 * Boss skill that, when its trigger fires, moves the boss to a random clear tile roughly the
 * configured distance from the hero and returns a stun, hide, wait, stun, show chain. The boss's
 * location changes at once; the chain only renders it.
 */
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillTeleport : BossSkill {
	private Trigger _trigger;
	private int _distance;

	public BossSkillTeleport(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_distance = config["distance"].AsInt;
	}

	public override void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		if (_trigger.IsActive(owner)) {
			// Tiles from Circle(distance + 1) around the hero, excluding those within linear
			// radius distance - 1, e.g. distance 4 rejects tiles up to 3 away.
			var targets = ctx.Me.Qu.Circle(_distance + 1).Tiles((t) =>
				t.Clear() && !ctx.PathFinder.IsWithinRadiusLinear(ctx.Me, t, _distance - 1));
			// With no candidate the firing is spent and the boss stays where it is.
			if (targets.Count > 0) {
				var target = Picker.TakeRandom(targets);
				Tile oldLocation = owner.Location;
				owner.MoveToLocation(target);
				return ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), oldLocation)
					.Then(owner.Hide(ctx))
					.Then(ctx.Renderer.Wait(.5))
					.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), target))
					.Then(owner.Show(ctx));
			}
		}
		return Q.Null;
	}
}
}
