/*
 * The player character's stats come from stamina, agility, strength, level and passive bonuses
 * summed from the prototype. Act turns one direction input into a single outcome, checked in this
 * order: invalid tile, net, box, npc, enemy targeting, blocked tile, then a move with map reveal,
 * pickups, a stat entry and teleport. Attack strikes the remembered target if it is adjacent,
 * otherwise it picks an adjacent active enemy. Immortal keeps health at 1 or above.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using coregame.engine.action.impl;
using coregame.engine.clinq;
using coregame.engine.ext;
using coregame.engine.ctx;
using coregame.engine.input;
using coregame.engine.support;
using coregame.engine.tile;
using utils.lang;
using utils.SimpleJSON;
using coregame.engine.bonus;
using Action = coregame.engine.ext.Action;

namespace coregame.engine.mapobject.impl {
	public class Hero : Character {
		readonly int _agility;
		readonly int _stamina;
		readonly int _strength;
		readonly double _powerUp;
		Enemy _target;
		bool _immortal;

		/// <summary>
		/// Bonus values are keyed by bonus id; repeated ids in extraBoosts are summed.
		/// </summary>
		readonly Dictionary<int, double> _passiveBonuses = new Dictionary<int, double>();

		public Hero(JSONNode config, JSONNode proto) : base(config, proto) {
			_stamina = proto["stamina"].AsInt;
			_agility = proto["agility"].AsInt;
			_strength = proto["strength"].AsInt;
			_powerUp = proto["powerUpMultiplier"].AsDouble;

			foreach (JSONNode node in proto["extraBoosts"].AsArray) {
				var type = node["bonusId"].AsInt;
				var value = node["value"].AsDouble;

				// Two entries for one id with 0.1 and 0.05 give 0.15.
				if (_passiveBonuses.ContainsKey(type))
				{
					_passiveBonuses[type] += value;
				}
				else
				{
					_passiveBonuses[type] = value;
				}
			}

			MaxHealth = GetBaseMaxHealth();
			Health = MaxHealth;
			CalculateStats(out Damage, out Armor, out Effect);
			CurTeam = Team.Hero;
		}

		public double GetMovementSpeed() {
			// With no move-speed bonus the multiplier is 1.0.
			return _passiveBonuses.GetOrDefault((int)BonusType.MoveSpeed, 1.0);
		}

		/// <summary>
		/// The hero does nothing on its own turn and acts only through Act and Attack.
		/// </summary>
		public override Chainable Turn(Context ctx) {
			return ctx.Renderer.Empty();
		}

		public void Act(PlayerInput playerInput, Context ctx) {
			Tile nextTile = null;
			if (playerInput == PlayerInput.Up) {
				nextTile = Location.UpTile;
			} else if (playerInput == PlayerInput.Down) {
				nextTile = Location.DownTile;
			} else if (playerInput == PlayerInput.Right) {
				nextTile = Location.RightTile;
			} else if (playerInput == PlayerInput.Left) {
				nextTile = Location.LeftTile;
			}

			// If TileExt.Sea is false for the neighbour tile, the input is rejected, shown as an
			// invalid move and recorded in ctx.WrongInput.
			if (!TileExt.Sea(nextTile)) {
				ShowInvalidMove(playerInput, ctx);
				ctx.WrongInput = playerInput;

				return;
			}

			// An active net on the hero's own tile holds it in place; here WrongInput is not set.
			if (Location.Qu.Filter(MapObjectType.Net).Filter(n => ((Net) n).Active()).Exists()) {
				ShowInvalidMove(playerInput, ctx);

				return;
			}

			var box = nextTile.Qu.Filter<Box>(MapObjectType.Box).Any();
			if (box != null) {
				// A box is hit with a zero-damage attack animation, and opening it is forked
				// alongside.
				ctx.Then(ctx.Renderer.Attack(Location, nextTile, new Damage(0, false, false), AttackType())
					.Fork(box.Open(ctx)));
				return;
			}

			var npc = nextTile.Qu.Filter<Npc>(MapObjectType.Npc).Any();
			if (npc != null) {
				ctx.Then(npc.ShowBubble(ctx));
				return;
			}

			var enemy = nextTile.Qu.Filter<Enemy>(Team.Enemy).Any();
			if (enemy != null) {
				// Bumping an enemy only picks the target; the damage comes later in Attack.
				_target = enemy;
				return;
			}

			if (!TileExt.CanStep(nextTile)) {
				ShowInvalidMove(playerInput, ctx);
				ctx.WrongInput = playerInput;

				return;
			}

            // The map is revealed around the new tile, then the move is applied. Collectables and
            // chests on that tile then take a turn so they can be picked up.
            ctx.Then(Action.OpenMap(nextTile, 1, true));
            ctx.Then(new ActionHeroMove(this, nextTile).Apply(ctx));
			nextTile.Qu.Filter(MapObjectType.Collectable, MapObjectType.Chest).ForEach(m => ctx.Then(m.Turn(ctx)));

			ctx.StatMgr.AddAchievement("move");

			var teleport = nextTile.Qu.Filter(MapObjectType.Teleport).Any();
			if (teleport != null) {
				ctx.Then(((Teleport) teleport).Transfer(ctx));
			}
		}

		void ShowInvalidMove(PlayerInput playerInput, Context ctx) {
			// This computes the blocked neighbour cell, with Up decreasing y. From (4,7), Left
			// gives (3,7).
			var x = Location.X;
			var y = Location.Y;

			if (playerInput == PlayerInput.Left)
				x -= 1;

			if (playerInput == PlayerInput.Right)
				x += 1;

			if (playerInput == PlayerInput.Up)
				y -= 1;

			if (playerInput == PlayerInput.Down)
				y += 1;

			ctx.Then(ctx.Renderer.InvalidHeroMove(this, x, y));
		}

		public override MapObjectType GetMapObjectType() {
			return MapObjectType.Hero;
		}

		protected int GetBaseMaxHealth() {
			// Stamina 30 and level 3 give 50 + (int)(30 + 8 + 0.5) = 88, plus the truncated MaxHp
			// bonus.
			return 50 + (int) ((_stamina - 20) * 3 + (Level - 1) * (Level - 1) * 2 + 0.5) +
				(int)_passiveBonuses.GetOrDefault((int)BonusType.MaxHp, 0.0);
		}

		protected override int GetBaseAttack() {
			// AttackSpeed must already be set, which CalculateStats does first. Level 2, agility
			// 20, strength 25 and AttackSpeed 1.0 give (int)(57 + 0.5) = 57; with powerUp 1.2 that
			// becomes 68.
			var baseAttack = (int) ((Level + _agility + _strength * 3 - 40) * AttackSpeed + 0.5) +
				(int)_passiveBonuses.GetOrDefault((int)BonusType.Power, 0.0);
			return (int) (baseAttack * _powerUp);
		}

		protected override int GetBaseArmor() {
			// Agility 50 at level 2 gives 100 × (60 / 620) ≈ 9.68, rounded by +0.5 to 10, plus the
			// armor bonus.
			return (int) (_agility * Level * (_agility * 1.2 / (_agility + 400 + 85 * Level)) + 0.5) +
				(int)_passiveBonuses.GetOrDefault((int)BonusType.Armor, 0.0);
		}

		protected override int GetBaseIgnoreArmor() {
			return (int) (_agility * Level * (_agility * 1.5 / (_agility + 400 + 85 * Level)) + 0.5) +
				(int)_passiveBonuses.GetOrDefault((int)BonusType.IgnoreArmor, 0.0);
		}

		protected override double GetBaseCrit() {
			// Agility 28 gives (2 + 2) × 0.01 = 0.04 before the bonus.
			return (2 + _agility / 14d) * 0.01 + _passiveBonuses.GetOrDefault((int)BonusType.Crit, 0.0);
		}

		protected override double GetBaseAntiCrit() {
			return (2 + _agility / 21d) * 0.01 + _passiveBonuses.GetOrDefault((int)BonusType.Anticrit, 0.0);
		}

		protected override double GetBaseDodge() {
			return (2 + _agility / 14d) * 0.01 + _passiveBonuses.GetOrDefault((int)BonusType.Dodge, 0.0);
		}

		protected override double GetBaseAntiDodge() {
			return (2 + _agility / 21d) * 0.01 + _passiveBonuses.GetOrDefault((int)BonusType.Antidodge, 0.0);
		}

		public override Chainable Attack(Context ctx) {
			if (Location.Qu.Filter(MapObjectType.Net).Filter(n => ((Net) n).Active()).Exists()) {
				return ctx.Renderer.Empty();
			}

			// A dead target is dropped so a new one can be chosen.
			if (_target != null && !_target.IsAlive()) {
				_target = null;
			}

			if (_target != null && TileExt.InRadius(Location, _target.Location, 1)) {
				return DoAttack(ctx);
			}

			// The search covers enemies within radius 1 whose Lifetime is above zero, so dormant
			// or just-activated enemies are skipped.
			_target = Location
				.Qu
				.Circle(1)
				.Filter<Enemy>(Team.Enemy)
				.Filter(e => e.Lifetime > 0)
				.Any();

			return _target == null ? ctx.Renderer.Empty() : DoAttack(ctx);
		}

		public override AttackType AttackType() {
			return mapobject.AttackType.Slash;
		}

		private Chainable DoAttack(Context ctx) {
			return new AttackAction(this, _target).Apply(ctx);
		}

		public void Immortal() {
			_immortal = true;
		}

		protected override Chainable OnHpChanged(int oldHealth, int newHealth, Context ctx) {
			// diff is positive for healing; otherwise it goes to the lose_hp counter unchanged.
			var diff = Health - oldHealth;
			ctx.StatMgr.AddMany(diff > 0 ? "gain_hp" : "lose_hp", diff);

			return IsAlive() ? ctx.KinoManager.OnLowHealth(Health, MaxHealth, ctx) : ctx.Renderer.Empty();
		}

		protected override int MinHealth() {
			// Immortality works through the clamp in IncreaseHp.
			return _immortal ? 1 : 0;
		}
	}
}
