/*
 * Boss skill made of independent spawn waves read from the config's waves array; Setup prepares
 * each wave and each Turn runs every wave, forking the chains of those that fire.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillSpawn : BossSkill {
	private List<SpawnWave> _waves;

	public BossSkillSpawn(JSONNode config) {
		_waves = config["waves"].AsArray.Children.Select(c => new SpawnWave(c)).ToList();
	}

	public override void Setup(Impl.Boss boss) {
		foreach (var t in _waves) {
			t.Setup(boss);
		}
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		// SpawnWave.Turn returns null when its trigger is idle, so those results are dropped
		// before ForkAll.
		return Q.EmptyChainable().ForkAll(_waves.Select(w => w.Turn(owner, ctx)).Where(c => c != null));
	}
}
}
