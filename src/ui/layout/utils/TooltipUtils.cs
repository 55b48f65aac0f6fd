/*
 * Adds a transparent full-size button over a UI object; clicking it opens a tooltip with an item
 * description or given text positioned relative to the object. Each method returns the parent so
 * children can be added after it.
 */
using state;
using ui.managers;
using ui.x.iface;
using static ui.x.X;
using state.items;
using UnityEngine.Events;
using ui.x.support;
using system.localization;

namespace ui.layout.utils
{
	public static class TooltipUtils
	{
		public static IObj WithTooltip(this IObj parent, Item item, double offset)
		{
			// ScreenY is read at click time, so the tooltip follows the parent's current position:
			// ScreenY 400 with offset 66 gives 334.
			parent.Add(BtnFixed("ui.shade.white00", () => MWindow.Tooltip(item.Description(), parent.ScreenY - offset), 
				U.Parent, U.Parent));
			return parent;
		}

		public static IObj WithTooltip(this IObj parent, int typeId, double offset)
		{
			// The item is looked up once here; its description is fetched on each click.
			var item = GameState.OfTypeId(typeId);
			parent.Add(BtnFixed("ui.shade.white00", () => MWindow.Tooltip(item.Description(), parent.ScreenY - offset), 
				U.Parent, U.Parent));
			return parent;
		}

		public static IObj WithTooltip(this IObj parent, L text, double offset)
		{
			parent.Add(BtnFixed("ui.shade.white00", () => MWindow.Tooltip(text, parent.ScreenY - offset), 
				U.Parent, U.Parent));
			return parent;
		}
	}
}
