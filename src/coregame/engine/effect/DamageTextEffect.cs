/*
 * Effect that carries a Damage value for display.
 */
using coregame.engine.support;

namespace coregame.engine.effect
{
	public class DamageTextEffect : UiEffect
	{
		public readonly Damage damage;

		public DamageTextEffect(Damage damage)
		{
			this.damage = damage;
		}
	}
}
