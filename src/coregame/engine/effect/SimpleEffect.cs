/*
 * Effect identified only by an EffectType value.
 */
namespace coregame.engine.effect
{
	public class SimpleEffect : UiEffect
	{
		public readonly EffectType type;

		public SimpleEffect(EffectType type)
		{
			this.type = type;
		}
	}
}
