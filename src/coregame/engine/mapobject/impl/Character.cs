/*
 * Characters keep their combat stats as abstract base values plus attached boosts, and use them to
 * resolve hits and health changes. AddBoost and BoostsTick both end in UpdateParameters, which
 * runs CalculateStats, copies attack, armor and effect into the public fields, and asks the
 * renderer to redraw. CalculateDamage reads the attacker's crit, dodge and ignore-armor values
 * from its last CalculateStats, so stats must be computed before combat. IncreaseHp applies
 * healing or damage, clamps it, and on death removes the object and chains hide, rewards and the
 * die scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.boost;
using coregame.engine.boost.impl;
using coregame.engine.ctx;
using coregame.engine.support;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
	public abstract class Character : MapObject {
		public readonly string AssetKeyCharacter;
		public readonly string AssetKeyFrame;
		public readonly int MovementSpeed;
		
		protected readonly double BaseAttackSpeed, BaseCritMultiplier;
		protected readonly int Level;

		/// <summary>
		/// Only CalculateStats writes these, resetting them to the base getters; CalculateDamage
		/// reads them through the attacker.
		/// </summary>
		private double _antiCrit, _antiDodge, _critMultiplier, _crit, _dodge;
		private int _ignoreArmor;
		public int Armor;
		private Rewards _rewards;
		public bool GoldArmor;
		protected double AttackSpeed;
		public int Damage;
		public CharacterEffect Effect;
		public bool BossArmor;
		public int Health;
		protected int MaxHealth;

		public readonly AttackType _attackType;

		protected abstract int GetBaseAttack();
		protected abstract int GetBaseArmor();
		protected abstract int GetBaseIgnoreArmor();
		protected abstract double GetBaseCrit();
		protected abstract double GetBaseAntiCrit();
		protected abstract double GetBaseDodge();
		protected abstract double GetBaseAntiDodge();

		public abstract Chainable Attack(Context ctx);

		public abstract AttackType AttackType();

		protected readonly List<Boost> Boosts = new List<Boost>();

		protected Character(JSONNode config, JSONNode proto) : base(config, proto) {
			BaseAttackSpeed = proto["attackSpeed"].AsDouble;
			MovementSpeed = proto["movementSpeed"].AsInt;
			BaseCritMultiplier = proto["critMultiplier"].AsDouble;

			AssetKeyCharacter = proto["assetKeyCharacter"].Value;
			AssetKeyFrame = proto["assetKeyFrame"].Value;
			Level = proto["level"].AsInt;

			// When the key is missing the type becomes Default, which Enemy.AttackType then
			// resolves from the radius.
			_attackType = proto["attackType"] == null ? mapobject.AttackType.Default : mapobject.AttackType.FromString(proto["attackType"].Value);

			// config may be null, leaving _rewards null until SetRewards; ShowRewards then yields
			// an empty chain.
			if (config != null) {
				_rewards = new Rewards(config["rewards"]);
			}

			Steppable = false;
		}

		public void SetRewards(Rewards rewards) {
			_rewards = rewards;
		}

		public Chainable BoostsTick(Context ctx) {
			// The loop walks backwards so RemoveAt does not shift entries that have not been
			// visited yet; a true result from UseBoost drops that boost.
			for (var i = Boosts.Count - 1; i >= 0; i--) {
				if (Boosts[i].UseBoost(ctx))
					Boosts.RemoveAt(i);
			}

			// Stats are recomputed every tick, even when no boost was removed.
			return UpdateParameters(ctx);
		}

		public virtual Chainable AddBoost(Boost boost, Context ctx) {
			boost.Attach(this);
			Boosts.Add(boost);
			return UpdateParameters(ctx);
		}

		protected Chainable UpdateParameters(Context ctx) {
			CalculateStats(out int attack, out int armor, out CharacterEffect effect);
			Damage = attack;
			Armor = armor;
			Effect = effect;

			return ctx.Renderer.UpdateMapObject(this);
		}

		/// <summary>
		/// Every derived value is rebuilt from the base getters on each call, so boost effects
		/// never pile up across recalculations. AttackSpeed is reset before GetBaseAttack runs, and
		/// Hero's attack formula reads it.
		/// </summary>
		protected void CalculateStats(out int attack, out int armor, out CharacterEffect effect) {
			AttackSpeed = BaseAttackSpeed;
			_crit = GetBaseCrit();
			_antiCrit = GetBaseAntiCrit();
			_critMultiplier = BaseCritMultiplier;
			_dodge = GetBaseDodge();
			_antiDodge = GetBaseAntiDodge();
			_ignoreArmor = GetBaseIgnoreArmor();

			// Base armor 10 with two extra-armor boosts of Value 5 gives 10 + 5 + 5 = 20; the
			// lambda ignores the base value it is passed.
			armor = GetBaseArmor() +
				GetIntBoostsSum<BoostExtraArmor>(GetBaseArmor(), (boost, val) => boost.Value);

			attack = GetBaseAttack();

			var isStunned = Boosts.Any(boost => boost.GetBoostType() == BoostType.Stun);
			var isGreenFired = Boosts.Any(b => b.GetBoostType() == BoostType.Fire);
			var isPoisoned = Boosts.Any(b => b.GetBoostType() == BoostType.Poison);
			GoldArmor = Boosts.Any(b => b.GetBoostType() == BoostType.ExtraArmor);
			// Only one effect is shown, chosen by priority: boss armor, then poison, green fire,
			// stun. A poisoned and stunned character shows FromPoison.
			effect = BossArmor ? CharacterEffect.FromArmor : isPoisoned ? CharacterEffect.FromPoison : isGreenFired ? CharacterEffect.FromGreenFire : isStunned ? CharacterEffect.FromStun : CharacterEffect.None;
		}

		/// <summary>
		/// Boosts match only when their runtime type is exactly T, so subclasses of T are skipped.
		/// The cast goes through object because Boost and T are unrelated at compile time. With no
		/// match the sum is 0.
		/// </summary>
		protected int GetIntBoostsSum<T>(int baseValue, Func<T, int, int> aggregator) {
			return Boosts
				.Where(boost => boost.GetType() == typeof(T))
				.Sum(boost => aggregator((T) (object) boost, baseValue));
		}

		/// <summary>
		/// Example: the defender has no dodge and Armor 12, Health 40. The attacker has Damage 30,
		/// crit 0.10, critMultiplier 1.5 and ignoreArmor 5, and the defender's antiCrit is 0.04.
		/// That gives a 6% crit chance, and a crit attack of 45. Armor after ignoring is 7, so the
		/// damage is 38, capped at the defender's Health.
		/// </summary>
		public virtual Damage CalculateDamage(Character attacker, Context ctx) {
			var dodgeChance = _dodge - attacker._antiDodge;
			// The dodge chance is the defender's dodge minus the attacker's anti-dodge; with no
			// positive margin no roll is made.
			var isDodge = dodgeChance > 0 && ctx.RandomBool(dodgeChance);
			if (isDodge)
				return new Damage(0, false, true);

			var critChance = attacker._crit - _antiCrit;
			var isCrit = critChance > 0 && ctx.RandomBool(critChance);

			// The cast truncates, so 31 × 1.5 = 46.5 becomes 46.
			var critAttack = (int) (attacker.Damage * (isCrit ? attacker._critMultiplier : 1d));

			var foundArmor = Armor - attacker._ignoreArmor;

			if (foundArmor < 0)
				foundArmor = 0;

			var rawDamage = critAttack - foundArmor;

			if (rawDamage < 0)
				rawDamage = 0;

			// The cap keeps the reported damage from going past the health the defender has left.
			if (rawDamage > Health)
				rawDamage = Health;

			return new Damage(rawDamage, isCrit, false);
		}

		/// <summary>
		/// A negative value deals damage and a positive one heals. A dead character is left
		/// unchanged.
		/// </summary>
		public virtual Chainable IncreaseHp(int value, Context ctx) {
			if (!IsAlive())
				return ctx.Renderer.Empty();

			var result = ctx.Renderer.Empty();

			// The map is opened at this location before the change; this step is queued on ctx,
			// not on result.
			if (Location.FogOfWar) {
				ctx.Then(ext.Action.OpenMap(Location, 0, true));
			}

			var from = Health;
			Health += value;

			if (Health > MaxHealth)
				Health = MaxHealth;

			// MinHealth is normally 0; an immortal Hero returns 1, so it never reaches zero.
			if (Health < MinHealth())
				Health = MinHealth();

			result.Then(OnHpChanged(from, Health, ctx));

			// On death the object is offered to missions, counted as a kill unless it is the hero,
			// and removed from the tile. It is then hidden, its rewards are shown and the die
			// scene plays, in that order.
			if (!IsAlive()) {
				ctx.MissionMgr.OfferMissionObject(ctx, TypeId);

				if (this != ctx.Hero)
					ctx.StatMgr.AddKilledMonster(Id);

				Location.RemoveObject(this);

				return result
					.Then(Hide(ctx)
						.Then(ShowRewards(ctx))
						.Then(ctx.KinoManager.OnDie(Id, ctx)));
			}

			return result.Then(ctx.Renderer.UpdateMapObject(this));
		}

		protected virtual Chainable OnHpChanged(int oldHealth, int newHealth, Context ctx) {
			return ctx.Renderer.Empty();
		}

		protected virtual int MinHealth() {
			return 0;
		}

		protected Chainable ShowRewards(Context ctx) {
			return _rewards?.ShowRewards(Location, ctx) ?? ctx.Renderer.Empty();
		}

		public virtual bool IsAlive() {
			return Health > 0;
		}
	}
}
