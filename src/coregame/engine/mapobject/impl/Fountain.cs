/*
 * A fire fountain counts its Color down each turn, erupts on the Red turn, then burns as None for
 * its lifetime. The object is redrawn every turn. A hero standing on the tile takes _damage on the
 * eruption and on each burning turn.
 */
using coregame.engine.ctx;
using coregame.engine.effect;
using coregame.engine.tile;

namespace coregame.engine.mapobject.impl {
	public class Fountain : ColorableObject {
		int _lifetime;
		readonly int _damage;
		
		public Fountain(int color, Tile location, int lifetime, int damage) {
			Color = color;
			_lifetime = lifetime;
			_damage = damage;
			MoveToLocation(location);
		}

		public override Chainable Turn(Context ctx) {
			var result = ctx.Renderer.UpdateMapObject(this);

			// This is the burning phase. With lifetime 3, the fountain damages the hero for up to
			// three turns and is removed when the count reaches zero.
			if (Color == None) {
				if (ctx.Hero.Location == Location) {
					result.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.burn", 0, 0, 0), Location))
						.Then(ctx.Hero.IncreaseHp(-_damage, ctx));
				}

				_lifetime--;

				if (_lifetime == 0) {
					Location.RemoveObject(this);
					result.Then(Hide(ctx));
				}
			} else if (Color == Red) {
				Color = None;
				result.Then(ctx.Renderer.ShowEffect(new AniEffect("ani.burn", 0, 0, 0), Location));

				if (ctx.Hero.Location == Location) {
					result.Then(ctx.Hero.IncreaseHp(-_damage, ctx));
				}
			} else {
				// The colour steps from Green to Orange to Red.
				Color--;
			}

			return result;
		}

		public override MapObjectType GetMapObjectType() {
			return MapObjectType.Fountain;
		}
	}
}
