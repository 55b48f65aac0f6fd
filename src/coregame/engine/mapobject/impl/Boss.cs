/*
 * Boss enemy that sleeps until its activation trigger fires, then each turn runs its configured
 * skills in order while the hero lives. Skills act on the boss's health and location and can
 * change its extra armor through UpdateExtraArmor, which GetBaseArmor adds to the base value.
 * CreateMirage spawns a skill-less copy that dies on any IncreaseHp call.
 */
using System;
using System.Collections.Generic;
using coregame.engine.action;
using coregame.engine.action.impl;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.ext;
using coregame.engine.mapobject.boss.activation;
using coregame.engine.mapobject.boss.skill;
using coregame.engine.tile;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;
using GlobalMap = coregame.engine.clinq.Map;

namespace coregame.engine.mapobject.impl {
public class Boss : Enemy {
	private readonly JSONNode _config;
	private readonly JSONNode _proto;

	protected bool Awake;
	private List<BossSkill> _skills;
	private CoreTrigger _activation;
	private int _baseArmor;
	private int _extraArmor;
	protected int Aggressivity;
	private bool _mirage;

	public Boss(JSONNode config, JSONNode proto) : base(config, proto) {
		_config = config;
		_proto = proto;
		_baseArmor = proto["armor"].AsInt;
		// Enemy's constructor worked out Armor before _baseArmor was set.
		Armor = GetBaseArmor();
		_activation = CoreTrigger.FromJson(proto["activation"], this);
		_skills = new List<BossSkill>();
		foreach (JSONNode c in proto["skills"].AsArray) {
			_skills.Add(BossSkill.FromJson(c));
		}
		Aggressivity = proto["aggressivity"].AsInt;
	}

	/// <summary>
	/// The copy is built from the same config and prototype, drops every skill, starts awake at
	/// this boss's current health and is shown with the map opened at its tile.
	/// </summary>
	public Chainable CreateMirage(Tile target, Context ctx) {
		var b = new Boss(_config, _proto);
		b._skills.Clear();
		b._mirage = true;
		b.Health = Health;
		b.MoveToLocation(target);
		b.Awake = true;
		return b.Show(ctx)
			.Then(Action.OpenMap(target, 0));
	}

	public bool IsMirage() {
		return _mirage;
	}

	public override Chainable Turn(Context ctx) {
		Mods.DecCooldowns();
		var result = ctx.Renderer.Empty();
		// Waking happens once, and skills are Setup only then, so hp triggers compare against the
		// health at wake time.
		if (!Awake && _activation.IsFired(ctx)) {
			Awake = true;
			foreach (var s in _skills) {
				s.Setup(this);
			}
			// Waking opens the map at the boss's tile.
			result.Then(Action.OpenMap(Location, 0));
		}
		if (Awake) {
			foreach (var v in _skills) {
				// Checked before each skill so one that kills the hero stops the later skills from
				// adding to the chain.
				if (ctx.Hero.IsAlive()) {
					result.Then(v.Turn(this, ctx));
				}
			}
		}
		return result;
	}

	public Chainable UpdateExtraArmor(int value, Context ctx) {
		_extraArmor = value;
		// BossArmor tracks whether any extra armor is in effect.
		BossArmor = (value > 0);
		return UpdateParameters(ctx)
			.Fork(ctx.Renderer.ShowEffect(new AniEffect(value == 0 ? "ani.stun" : "ani.armor"), Location));
	}

	public override MapObjectType GetMapObjectType() {
		return MapObjectType.Boss;
	}

	public override Chainable IncreaseHp(int value, Context ctx) {
		// A live mirage dies on any IncreaseHp call whatever the value: health goes to 0, the kill
		// is offered to missions and stats, and it is removed and hidden.
		if (_mirage) {
			if (!IsAlive()) {
				return ctx.Renderer.Empty();
			}
			Chainable result = ctx.Renderer.Empty();
			if (Location.FogOfWar) {
				ctx.Then(Action.OpenMap(Location, 0));
			}
			int oldHp = Health;
			Health = 0;
			result.Then(OnHpChanged(oldHp, Health, ctx));
			result.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.stun"), Location));
			ctx.MissionMgr.OfferMissionObject(ctx, TypeId);
			ctx.StatMgr.AddKilledMonster(Id);
			Location.RemoveObject(this);
			return result.Then(Hide(ctx));
		}
		return base.IncreaseHp(value, ctx);
	}

	/// <summary>
	/// Extra armor from skills stacks on the prototype armor, e.g. 2 base plus a bonus of 3 gives
	/// 5.
	/// </summary>
	protected override int GetBaseArmor() {
		return _baseArmor + _extraArmor;
	}


	public override Chainable Attack(Context ctx) {
		if (IsStunned()) {
			return Q.Null;
		}
		// Picks a random hero-team character the boss can X-ray attack within Radius.
		var enemy = GlobalMap.Q.Filter<Character>(Team.Hero).Filter(a => Location.CanXRayAttack(a.Location, Radius)).Random();
		if (enemy != null) {
			return Action.OpenMap(Location, 0).Then(new AttackAction(this, enemy).Apply(ctx));
		}
		return ctx.Renderer.Empty();
	}
}
}
