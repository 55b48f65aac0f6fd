/*
 * Boss skill that, when its trigger fires and the hero stands next to the boss, moves the hero to
 * a random clear tile roughly the configured distance away and returns the animation chain. The
 * trigger is parsed from config, prepared in Setup and polled in every Turn. The hero's location
 * changes at once; the returned chain only renders the push afterwards.
 */
using System;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillPush : BossSkill {
	private Trigger _trigger;
	private int _distance;

	public BossSkillPush(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_distance = config["distance"].AsInt;
	}

	public override void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		Chainable result = Q.Null;
		// IsActive is evaluated before the distance test, so a move-count trigger advances even
		// when the hero is out of reach; a linear distance under 1.5 admits orthogonal (1) and
		// diagonal (about 1.41) neighbours.
		if (_trigger.IsActive(owner) && ctx.PathFinder.GetLinearDistance(owner.Location, ctx.Me) < 1.5) {
			// Candidates come from Circle(distance + 1) around the hero minus tiles within linear
			// radius distance - 1, e.g. distance 3 rejects tiles up to 2 away.
			var target = Picker.TakeRandom(ctx.Me.Qu.Circle(_distance + 1).Tiles((t) =>
				t.Clear() && !ctx.PathFinder.IsWithinRadiusLinear(ctx.Me, t, _distance - 1)));
			if (target != null) {
				Tile oldLocation = ctx.Me;
				// Angle in degrees from the boss toward the hero, e.g. a hero one tile to the
				// boss's right gives atan2(0, 1) = 0, one tile at larger Y gives 90.
				double pushAngle = Math.Atan2(ctx.Me.Y - owner.Location.Y, ctx.Me.X - owner.Location.X)/Math.PI*180.0;
				ctx.Hero.MoveToLocation(target);
				// Playback order: push at the boss, stun at the old tile, hide, camera move, show,
				// open the map at the new tile, then stun there.
				result.Then(ctx.Renderer.ShowEffect(new PushEffect(pushAngle), owner.Location))
					.Then(ctx.Renderer.Wait(0.2))
					.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), oldLocation))
					.Then(ctx.Hero.Hide(ctx))
					.Then(ctx.Renderer.Wait(0.3))
					.Then(ctx.Renderer.CameraMove(target.X, target.Y))
					.Then(ctx.Hero.Show(ctx))
					.Then(Action.OpenMap(target, 1))
					.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), target));
			}
		}
		return result;
	}
}
}
