/*
 * Effect that plays an animation asset, with an offset of dx, dy and a rotation of angle, all
 * defaulting to zero.
 */
namespace coregame.engine.effect
{
	public class AniEffect : UiEffect
	{
		public readonly string AssetKey;
		public readonly double Dx;
		public readonly double Dy;
		public readonly double Angle;

		public AniEffect(string assetKey, double dx = 0.0, double dy = 0.0, double angle = 0.0)
		{
			AssetKey = assetKey;
			Dx = dx;
			Dy = dy;
			Angle = angle;
		}
	}
}
