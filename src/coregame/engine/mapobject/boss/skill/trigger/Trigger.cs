/*
 * Conditions that decide on which boss turns a skill fires, built from a JSON type of moveNumber
 * or hp; any other type throws. Setup runs once when the boss wakes, and IsActive changes trigger
 * state, so each call counts as one poll.
 */
using System;
using coregame.engine.effect;
using coregame.engine.mapobject.impl;
using utils.SimpleJSON;
using Impl = coregame.engine.mapobject.impl;

namespace coregame.engine.mapobject.boss.skill.trigger {
public abstract class Trigger {
	public abstract bool IsActive(Impl.Boss boss);

	public static Trigger FromJson(JSONNode config) {
		var type = config["type"].Value;
		switch (type) {
			case "moveNumber": return new TriggerMoveNumber(config);
			case "hp": return new TriggerHp(config);
		}
		throw new InvalidOperationException("Unknown trigger " + type);
	}

	public virtual void Setup(Impl.Boss boss) {
	}
}

public class TriggerMoveNumber : Trigger {
	private readonly int _period;
	private int _ix;

	public TriggerMoveNumber(JSONNode config) {
		var offset = config["offset"].AsInt;
		_period = config["period"].AsInt;
		// The counter starts at period - offset, e.g. period 3 and offset 1 give 2, so the first
		// poll reaches 3 and fires, then every third poll fires.
		_ix = _period - offset;
	}

	public override bool IsActive(Impl.Boss boss) {
		// Stunned turns neither fire nor advance the counter.
		if (boss.IsStunned()) {
			return false;
		}
		_ix++;
		if (_ix >= _period) {
			_ix -= _period;
			return true;
		}
		return false;
	}
}

public class TriggerHp : Trigger {
	private int _value;
	private bool _done;

	public TriggerHp(JSONNode config) {
		_value = config["value"].AsInt;
	}

	public override void Setup(Impl.Boss boss) {
		// A boss already at or below the threshold when it wakes never fires this trigger.
		_done = boss.Health <= _value;
	}

	public override bool IsActive(Impl.Boss boss) {
		// One-shot: after firing once it stays off.
		if (_done) return false;
		if (boss.Health <= _value) {
			_done = true;
			return true;
		}
		return false;
	}
}
}
