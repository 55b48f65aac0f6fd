/*
 * Boss skill that calls SnakeHead.SplitInTwo with the configured target list when its trigger
 * fires, and otherwise yields Q.Null.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillSplit : BossSkill {
	private Trigger _trigger;
	private List<int> _targets;

	public BossSkillSplit(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_targets = config["targets"].AsArray.Children.Select(c => c.AsInt).ToList();
	}

	public override void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		if (_trigger.IsActive(owner)) {
			// The cast needs the owning boss to be a SnakeHead; any other boss type throws
			// InvalidCastException once the trigger fires.
			return ((SnakeHead)owner).SplitInTwo(_targets, ctx);
		}
		return Q.Null;
	}
}
}
