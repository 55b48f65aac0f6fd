/*
 * Boss skill that summons minions when the boss's health drops to configured thresholds and grants
 * the boss extra armor while any summoned minion lives. Each Turn consumes activated triggers,
 * prunes dead minions, places a random mix of minion prototypes on clear tiles near the boss, then
 * changes the armor only when its on/off state flips. Triggers are one-shot because an activated
 * trigger is removed from the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.impl;
using coregame.engine.tile;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill {
public class BossSkillSummon : BossSkill {
	private List<SummonTrigger> _triggers = new List<SummonTrigger>();
	private int _radius;
	private int _armorBonus;
	private bool _bossBonus;
	/// <summary>
	/// Minions this skill has spawned; it decides whether the armor bonus applies.
	/// </summary>
	private List<Monster> _aliveMinions = new List<Monster>();

	public BossSkillSummon(JSONNode config) {
		_radius = config["radius"].AsInt;
		_armorBonus = config["armorBonus"].AsInt;
		foreach (JSONNode c in config["triggers"].AsArray) {
			_triggers.Add(SummonTrigger.FromJson(c));
		}
	}

	public override Chainable Turn(Impl.Boss owner, Context ctx) {
		var result = ctx.Renderer.Empty();

		SummonTrigger trigger = null;
		// Scans backwards so RemoveAt keeps indices valid; every activated trigger is removed, but
		// the last assignment, the lowest index, is the one used, so thresholds crossed together
		// spawn a single wave.
		for (int i = _triggers.Count - 1; i >= 0; i--) {
			var t = _triggers[i];
			if (t.IsActivated(owner)) {
				trigger = t;
				_triggers.RemoveAt(i);
			}
		}

		// Dead minions are pruned before the armor check so a kill since the last turn can end the
		// bonus.
		for (int i = _aliveMinions.Count - 1; i >= 0; i--) {
			if (!_aliveMinions[i].IsAlive()) {
				_aliveMinions.RemoveAt(i);
			}
		}

		if (trigger != null) {
			var minionsToSpawn = new List<int>();
			for (int i = 0; i < trigger.Amount; i++) {
				minionsToSpawn.Add(ctx.RandomItem(trigger.Minions));
			}

			var targetTiles = ctx.PathFinder.GetTilesInRadius(owner.Location, _radius).Where(TileExt.Clear).ToList();

			// Spawns are capped by free tiles, e.g. 5 rolled minions and 3 clear tiles place the
			// first 3.
			int amount = System.Math.Min(targetTiles.Count, minionsToSpawn.Count);
			for (int i = 0; i < amount; i++) {
				var minion = new Monster(null, ctx.GetPrototype(minionsToSpawn[i]));
				var targetTile = ctx.RandomItem(targetTiles);
				// Each used tile leaves the candidate list so no two minions share a tile.
				targetTiles.Remove(targetTile);
				minion.MoveToLocation(targetTile);
				result.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), targetTile))
					.Then(targetTile.FogOfWar ? Action.OpenMap(targetTile, 0) : minion.Show(ctx));
				_aliveMinions.Add(minion);
			}
		}


		// Armor is only touched on transitions: the first live minion sets extra armor to
		// armorBonus, losing the last resets it to 0.
		if ((_aliveMinions.Count > 0) != _bossBonus) {
			_bossBonus = _aliveMinions.Count > 0;
			result.Then(owner.UpdateExtraArmor(_bossBonus ? _armorBonus : 0, ctx));
		}


		return result;
	}
}

public abstract class SummonTrigger {
	public readonly List<int> Minions = new List<int>();
	public readonly int Amount;

	public SummonTrigger(JSONNode config) {
		foreach (JSONNode c in config["minions"].AsArray) {
			Minions.Add(c.AsInt);
		}
		Amount = config["amount"];
	}

	public abstract bool IsActivated(Impl.Boss boss);


	public static SummonTrigger FromJson(JSONNode config) {
		var type = config["type"].Value;
		switch (type) {
			case "health": {
				return new SummonTriggerHealth(config);
			}
		}
		// Only the "health" type is recognised; any other type throws.
		throw new InvalidOperationException("Unknown type "+type);
	}
}

public class SummonTriggerHealth : SummonTrigger {
	private int _value;

	public SummonTriggerHealth(JSONNode config) : base(config) {
		_value = config["value"].AsInt;
	}

	public override bool IsActivated(Impl.Boss boss) {
		// Stays true on every turn health is at or below the threshold; the skill's removal of the
		// trigger makes it fire once.
		return boss.Health <= _value;
	}
}
}
