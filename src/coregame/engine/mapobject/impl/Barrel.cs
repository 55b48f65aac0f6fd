/*
 * Timed explosive map object: each Turn lowers its cooldown, and on the turn it reads 0 the barrel
 * removes itself, plays the blast and acts on every tile within radius. Fix-terrain tiles in range
 * lose their walls. In PvP the damage goes to fighters returned by PvpAlly for the barrel's team
 * and is credited to the owner; otherwise enemies are hit and each hit reports a kill or an attack
 * to the skill manager.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.support;
using coregame.engine.tile;
using coregame.model.tile;
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
public class Barrel : MapObject {
	private int _radius;
	private int _cooldown;
	private int _damage;
	private readonly int _pvpTeam;
	private pvp.Fighter _pvpOwner;

	public Barrel(Tile location, int radius, int cooldown, int damage, int pvpTeam, pvp.Fighter pvpOwner = null) {
		MoveToLocation(location);
		_radius = radius;
		_cooldown = cooldown;
		_damage = damage;
		_pvpTeam = pvpTeam;
		_pvpOwner = pvpOwner;
	}

	/// <summary>
	/// True until the explosion turn, which drops the cooldown to -1.
	/// </summary>
	public bool IsActive() {
		return _cooldown >= 0;
	}

	public override Chainable Turn(Context ctx) {
		var result = ctx.Renderer.Empty();
		// A cooldown of N explodes on turn N + 1, e.g. 2 becomes 1, then 0, then the third turn
		// explodes.
		if (_cooldown == 0) {
			Location.RemoveObject(this);
			// Going to -1 marks the barrel spent so IsActive turns false and 0 is never seen
			// again.
			_cooldown--;
			result.Then(Hide(ctx));
			result.Fork(ctx.Renderer.ShowEffect(SoundEffect.Mine));
			foreach (var t in ctx.PathFinder.GetTilesInRadius(Location, _radius)) {
				if (t.TerrainType == TerrainType.Fix) {
					result.Fork(t.RemoveWall(Location.AssetKeyBase, ctx));
				}
				result.Fork(ctx.Renderer.ShowEffect(new AniEffect("ani.blast"), t));
				if (ctx.GameMode == GameMode.Pvp) {
					t.Qu.PvpAlly(_pvpTeam).ForEach(f => {

						result.Fork(f.IncreaseHp(-_damage, _pvpOwner, ctx));
						// Each PvP hit also adds skill recharge to the struck fighter.
						result.Fork(f.Skill.AddForPvp(ctx.SkillManager.DamageRecharge, ctx));
					});
				} else {
					// Outside PvP every enemy in range takes damage, and each hit feeds kill
					// or attack stats to the skill manager.
					t.Qu.Filter<Character>(Team.Enemy).ForEach(c => {
						result.Fork(c.IncreaseHp(-_damage, ctx));
						if (!c.IsAlive()) {
							ctx.SkillManager.OnKill();
						} else {
							ctx.SkillManager.OnAttack();
						}
					});
				}
			}
		} else {
			_cooldown--;
		}

		return result;
	}

	public override MapObjectType GetMapObjectType() {
		return MapObjectType.Barrel;
	}
}
}
