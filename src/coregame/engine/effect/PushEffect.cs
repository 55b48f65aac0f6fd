/*
 * Effect that carries a single angle value.
 */
namespace coregame.engine.effect
{
	public class PushEffect : UiEffect
	{
		public readonly double Angle;

		public PushEffect(double angle)
		{
			Angle = angle;
		}
	}
}
