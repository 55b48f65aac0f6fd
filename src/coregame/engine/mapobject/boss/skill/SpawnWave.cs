/*
 * One wave of a spawn skill: when its own trigger fires, it places minions of randomly picked
 * prototypes on random clear tiles within radius of the boss and forks their reveals. Setup must
 * run before Turn so an hp trigger records the boss's health at that moment.
 */
using System.Collections.Generic;
using System.Linq;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class SpawnWave {
	private Trigger _trigger;
	private List<int> _minions;
	private int _radius;
	private int _amount;

	public SpawnWave(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_minions = config["minions"].AsArray.Children.Select(c => c.AsInt).ToList();
		_radius = config["radius"].AsInt;
		_amount = config["amount"].AsInt;
	}

	public void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public Chainable Turn(Impl.Boss boss, Context ctx) {
		if (_trigger.IsActive(boss)) {
			// At most amount tiles are taken; fewer clear tiles means fewer minions.
			var spawnTiles = Picker.TakeRandom(boss.Location.Qu.Circle(_radius).Tiles(TileExt.Clear), _amount);
			return Q.EmptyChainable().ForkAll(spawnTiles.Select(tile => {
				var minion = new Monster(null, ctx.GetPrototype(Picker.TakeRandom(_minions)));
				minion.MoveToLocation(tile);
				// A minion on a fogged tile is revealed by opening the map there instead of being
				// shown.
				return tile.FogOfWar ? Action.OpenMap(tile, 0) : minion.Show(ctx);
			}));
		}
		// Null rather than Q.Null; the owning spawn skill filters nulls out.
		return null;
	}
}
}
