/*
 * Marker effect with no data; only its type identifies it.
 */
namespace coregame.engine.effect
{
	public class CompleteArrow  : UiEffect
	{
	}
}
