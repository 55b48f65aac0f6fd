/*
 * Int constants for deferral levels, ordered from Never at 0 to Deferrable at 2.
 */
namespace ui.x.support;

public static class DeferMode {
	public const int Never      = 0, Partial = 1, Deferrable = 2;
}
