/*
 * Builds framed item icons as a frame image with the item's art as children at lower zIndex
 * values, in small and ability (shop) sizes, with or without a tooltip overlay. Hero items get
 * three art layers, back, portrait and stars at -4, -3 and -2 under a frame at zIndex 5; other
 * items get one layer at -1 under a frame at 2. SmallWithSlash adds a "value / required" label,
 * and SmallOrGreen swaps the frame image from a boolean prop.
 */
using state;
using state.assetkey;
using state.items;
using system.localization;
using tutor.tag;
using ui.layout.utils;
using ui.managers;
using ui.q.lego.windows;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine.Events;
using static ui.x.X;

namespace ui.layout.resource
{
	public static class Frame
	{
		/// <summary>
		/// For an item whose ValueFormatted is "40" and required 100, the row reads icon, 12
		/// spacer, "40", "/", "100".
		/// </summary>
		public static IObj SmallWithSlash(Item res, int required) => HDiv()
		[
			SmallWithTooltip(res),
			WinBlock.Spacer(12),
			Txt.Accent(res.ValueFormatted),
			Txt.Accent(L.Fixed("/")),
			Txt.Accent((L)required)
		];

		public static IObj Small(string assetKey) => Img("ui.frame.small2", zIndex: 2)
	   	[
	    	Img(assetKey, zIndex: -1)
		];

		public static IObj SmallWithTooltip(Item item)
		{
			if (item is SHeroItem)
			{
				var heroItem = (SHeroItem)item;
				return Img("ui.frame.small2", zIndex: 5).WithTooltip(item, 66)[
					Img(heroItem.BackAssetKey(AssetSize.Small), zIndex: -4),
					Img(heroItem.AssetKey(AssetSize.Small), zIndex: -3),
					Img(heroItem.StarsAssetKey(AssetSize.Small), zIndex: -2)
				];
			}

			return Img("ui.frame.small2", zIndex: 2).WithTooltip(item, 66)[
				Img(item.AssetKey(AssetSize.Small), zIndex: -1)
			];
		}

		/// <summary>
		/// Same layering as SmallWithTooltip but without the tooltip overlay, so the icon takes no
		/// clicks.
		/// </summary>
		public static IObj Small(Item item)
		{
			if (item is SHeroItem)
			{
				var heroItem = (SHeroItem)item;
				return Img("ui.frame.small2", zIndex: 5)[
					Img(heroItem.BackAssetKey(AssetSize.Small), zIndex: -4),
					Img(heroItem.AssetKey(AssetSize.Small), zIndex: -3),
					Img(heroItem.StarsAssetKey(AssetSize.Small), zIndex: -2)
				];
			}

			return Img("ui.frame.small2", zIndex: 2)[
				Img(item.AssetKey(AssetSize.Small), zIndex: -1)
			];
		}

		/// <summary>
		/// Resolves the item from its type id through GameState and uses Normal-size art inside the
		/// larger ability frame.
		/// </summary>
		public static IObj Shop(int typeId)
		{
			var item = GameState.OfTypeId(typeId);
			if (item is SHeroItem)
			{
				var heroItem = (SHeroItem)item;
				return Img("ui.frame.ability", zIndex: 5).WithTooltip(item, 66)[
					Img(heroItem.BackAssetKey(AssetSize.Normal), zIndex: -4),
					Img(heroItem.AssetKey(AssetSize.Normal), zIndex: -3),
					Img(heroItem.StarsAssetKey(AssetSize.Normal), zIndex: -2)
				];
			}

			return Img("ui.frame.ability", zIndex: 2).WithTooltip(item, 66)[
				Img(item.AssetKey(AssetSize.Normal), zIndex: -1)
			];
		}

		/// <summary>
		/// Map recomputes the frame key whenever green changes: true gives the green frame, false
		/// the plain small frame.
		/// </summary>
		public static IObj SmallOrGreen(string assetKey, Prop<bool> green) => Img(green.Map(v => v ? "ui.frame.green" : "ui.frame.small2"), zIndex: 2)
		[
			ImgFixed(assetKey, zIndex: -1)
		];
	}
}
