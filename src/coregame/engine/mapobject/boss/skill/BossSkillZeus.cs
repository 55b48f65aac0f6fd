/*
 * Boss skill that, each time its trigger fires, drops lightning spots carrying the configured
 * damage: one on the hero's tile plus up to amount random clear tiles within radius of the boss.
 * Each spot takes a random colour from the fixed red, orange, green list and opens the map at its
 * tile.
 */
using System;
using System.Collections.Generic;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.skill.trigger;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillZeus : BossSkill {
	private static readonly List<int> Colors = new List<int> {ColorableObject.Red, ColorableObject.Orange, ColorableObject.Green};

	private Trigger _trigger;
	private int _damage;
	private int _radius;
	private int _amount;

	public BossSkillZeus(JSONNode config) {
		_trigger = Trigger.FromJson(config["trigger"]);
		_damage = config["damage"].AsInt;
		_radius = config["radius"].AsInt;
		_amount = config["amount"].AsInt;
	}

	public override void Setup(Impl.Boss boss) {
		_trigger.Setup(boss);
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		var result = Q.Null;
		if (_trigger.IsActive(owner)) {
			// Tiles are drawn around the boss, and the hero's tile is added on top of them, so
			// amount 3 can produce 4 spots.
			var lightningTiles = Picker.TakeRandom(owner.Location.Qu.Circle(_radius).Tiles(TileExt.Clear), _amount);
			result.Then(SpawnLightning(ctx.Me, ctx));
			foreach (var location in lightningTiles) {
				result.Then(SpawnLightning(location, ctx));
			}
		}
		return result;
	}

	private Chainable SpawnLightning(Tile location, Context ctx) {
		return new LightningSpot(ctx.RandomItem(Colors), location, _damage).Show(ctx)
			.Then(Action.OpenMap(location, 0));
	}
}
}
