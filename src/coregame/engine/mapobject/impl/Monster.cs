/*
 * Each turn the monster ticks cooldowns and checks one-shot speech bubble triggers: appearing on
 * screen, the hero reaching listed tiles, and a health threshold. It then reveals itself from fog,
 * activates through Lifetime, and moves toward the closest target within Aggressivity. Monsters
 * enchanted by a shaman boost target the enemy team instead of the hero. Attack adds 100 points
 * per call and strikes a random target in range once the points reach AttackSpeed × 100.
 */
using System;
using System.Linq;
using coregame.engine.boost;
using coregame.engine.clinq;
using coregame.engine.ctx;
using coregame.engine.dialogue;
using coregame.engine.action.impl;
using coregame.engine.ext;
using coregame.engine.tile;
using JetBrains.Annotations;
using utils.lang;
using utils.SimpleJSON;
using Action = coregame.engine.ext.Action;

namespace coregame.engine.mapobject.impl {
	public class Monster : Enemy {
		public readonly int Aggressivity;
		int _attackPoints;
		int _stunMoves;
		double _bubbleChance;
		Trigger _bubbleTrigger;
		
		public Monster([CanBeNull] JSONNode config, JSONNode proto) : base(config, proto) {
			Aggressivity = proto["aggressivity"].AsInt;
			
			if (config != null) {
				_bubbleChance = config["bubbleChance"].AsDouble;
				if(config["bubbleTrigger"] != null)
					_bubbleTrigger = Trigger.FromJson(config["bubbleTrigger"]);
			}
		}

		public bool IsEnchanted() {
			return Boosts.Any(boost => boost.GetBoostType() == BoostType.Shaman);
		}

		public override Chainable Turn(Context ctx) {
			Mods.DecCooldowns();

			//show bubble if monster appears in the hero's area
			var needOpenMap = false;
			
			// Each trigger fires at most once and is cleared when hit, whether or not the chance
			// roll makes a bubble.
			if (_bubbleTrigger != null)
			{
				if (_bubbleTrigger.TriggerType == TriggerType.Show && ctx.PathFinder.IsInsideScreenArea(ctx.Hero.Location, Location))
				{
					if(ctx.RandomBool(_bubbleChance))
						Mods.Bubble = ctx.BubbleManager.MakeBubbleForMonster(Id, ctx);
					
					needOpenMap = true;
					_bubbleTrigger = null;
				}
				else if (_bubbleTrigger.TriggerType == TriggerType.Tile)
				{
					var tiles = ((TriggerTile) _bubbleTrigger).Tiles;
					if (tiles.Any(t => t.First == ctx.Hero.Location.X && t.Second == ctx.Hero.Location.Y))
					{
						if(ctx.RandomBool(_bubbleChance))
							Mods.Bubble = ctx.BubbleManager.MakeBubbleForMonster(Id, ctx);
					
						needOpenMap = true;
						_bubbleTrigger = null;
					}
				}
			}

			var result = ctx.Renderer.UpdateMapObject(this);
			if (needOpenMap && Location.FogOfWar) {
				result.Then(Action.OpenMap(Location, 0, true));
			}

			if (IsStunned()) {
				return result;
			}

			var enemies = Map.Q.Filter(IsEnchanted() ? Team.Enemy : Team.Hero).ToList();

			// A dormant monster in fog is revealed once a target comes within Radius.
			if (Lifetime == -1 && Location.FogOfWar && enemies.Any(t => Location.InRadius(t.Location, Radius))) {
                result.Then(Action.OpenMap(Location, 0, true));
			}

			// A dormant monster in fog stays at -1. Otherwise the count goes from -1 to 0 on the
			// first visible turn and to 1 on the next, so movement begins on the second turn.
			if (!Location.FogOfWar || Lifetime != -1)
				++Lifetime;

			if (Lifetime > 0) {
				// ClosestAttackable returns the target and the tile to step to, limited to targets
				// within Aggressivity.
				var res = Map.Q
					.Filter(IsEnchanted() ? Team.Enemy : Team.Hero)
					.Filter(a => Location.InRadius(a.Location, Aggressivity))
					.ClosestAttackable(Location, Radius);

				if (res.First != null) {
					var tileToGo = res.Second;

					// A monster with MovementSpeed 0 never moves.
					if (tileToGo != Location && MovementSpeed > 0) {
                        result.Then(new MoveAction(this, tileToGo).Apply(ctx));
					}
				}
			}

			return result;
		}

		protected override Chainable OnHpChanged(int oldHealth, int newHealth, Context ctx) {
			// The trigger fires once the new health is at or below the threshold.
			if (_bubbleTrigger != null && _bubbleTrigger.TriggerType == TriggerType.Health && newHealth <= ((TriggerHealth) _bubbleTrigger).Value)
			{
				if(ctx.RandomBool(_bubbleChance))
					Mods.Bubble = ctx.BubbleManager.MakeBubbleForMonster(Id, ctx);
				
				_bubbleTrigger = null;
			}

			return base.OnHpChanged(oldHealth, newHealth, ctx);
		}

		public override MapObjectType GetMapObjectType() {
			return MapObjectType.Monster;
		}

		public override Chainable Attack(Context ctx) {
			if (IsStunned() || Lifetime == 0) {
				return ctx.Renderer.Empty();
			}

			// With AttackSpeed 1.5 the threshold is 150. The points go 100, then 200 (attack, 50
			// left), then 150 (attack, 0 left), so the monster attacks on the 2nd, 3rd, 5th and
			// 6th calls. Points keep building while no target is in range.
			_attackPoints += 100;
			var targetAttackPoints = (int) Math.Round(AttackSpeed * 100);
			if (_attackPoints >= targetAttackPoints) {
				// Targets must pass CanXRayAttack within Radius, and one is picked at random.
				var attackable = Map.Q.Filter<Character>(IsEnchanted() ? Team.Enemy : Team.Hero).Filter(a => Location.CanXRayAttack(a.Location, Radius)).Random();

				if (attackable != null) {
					_attackPoints -= targetAttackPoints;
					return Action.OpenMap(Location, 0, true).Then(new AttackAction(this, attackable).Apply(ctx));
				}
			}
			return ctx.Renderer.Empty();
		}
	}
}
