/*
 * Boss skill that, whenever its trigger fires while the hero is within the configured linear
 * radius of the boss, hits the hero with a sniper-type PowerAttack for the configured damage.
 */
using System.Collections.Generic;
using coregame.engine.action;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillSniper : BossSkill {
	private Trigger _trigger;
	private int _damage;
	private int _radius;

	public BossSkillSniper(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_damage = config["damage"].AsInt;
		_radius = config["radius"].AsInt;
	}

	public override void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		// The trigger is polled before the range check, so a move-count trigger keeps counting
		// while the hero is out of range.
		if (_trigger.IsActive(owner) && ctx.PathFinder.IsWithinRadiusLinear(owner.Location, ctx.Me, _radius)) {
			return PowerAttack.Apply(owner, new List<MapObject> {ctx.Hero}, AttackType.Sniper, _damage, ctx);
		}
		return Q.Null;
	}
}
}
