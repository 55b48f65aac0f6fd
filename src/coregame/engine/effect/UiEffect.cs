/*
 * Base type of every effect passed to the renderer's ShowEffect; it has no members.
 */
using coregame.engine.ext;

namespace coregame.engine.effect
{
	public abstract class UiEffect
	{
	}
}
