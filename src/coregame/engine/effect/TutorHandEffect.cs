/*
 * Effect that carries one flag, Show.
 */
namespace coregame.engine.effect
{
	public class TutorHandEffect : UiEffect
	{
		public readonly bool Show;

		public TutorHandEffect(bool show)
		{
			Show = show;
		}
	}
}
