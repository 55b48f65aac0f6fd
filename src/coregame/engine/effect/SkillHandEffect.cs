/*
 * Effect that carries a single integer index.
 */
namespace coregame.engine.effect
{
	public class SkillHandEffect : UiEffect
	{
		public readonly int Index;

		public SkillHandEffect(int index)
		{
			Index = index;
		}
	}
}
