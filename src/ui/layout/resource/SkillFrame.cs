/*
 * Builds skill icons in an ability-size form with a click handler and a small form with a tooltip.
 * A null skill shows a placeholder cap with a lock; otherwise the lock depends on skill.NumValue
 * being zero.
 */
using state;
using ui.x;
using ui.x.support;
using ui.x.prop;
using UnityEngine.Events;
using state.assetkey;
using static ui.x.X;
using state.items;
using ui.layout.utils;
using ui.x.iface;

namespace ui.layout.resource
{
	public static class SkillFrame
	{
		/// <summary>
		/// Both children are built and bound to NumValue: at 3 the clickable button is shown, at 0
		/// the locked image replaces it.
		/// </summary>
		public static IObj Normal(SSkill skill, UnityAction handler) => skill == null
		?
		Img("ui.frame.ability", zIndex: 2)
		[
			Img("res.skill.cap.normal"),
			Img("ui.lock.normal", zIndex: 2)
		]
		:
		Div()
		[
			Btn("ui.frame.ability", skill.NumValue.Map(v => v > 0), handler, zIndex: 2)
				[Img(skill.AssetKey(AssetSize.Normal))],

			Img("ui.frame.ability", skill.NumValue.Map(v => v == 0), zIndex: 2)
				[Img(skill.AssetKey(AssetSize.Normal)), Img("ui.lock.normal", zIndex: 1)]
		];

		public static IObj Small(SSkill skill) => skill == null
		?
		Img("ui.frame.small2", zIndex: 2)
		[
			Img("res.skill.cap.small"),
			Img("ui.lock.small", zIndex: 2)
		]
		:
		Img("ui.frame.small2", zIndex: 2).WithTooltip(skill, 66)
		[
			Img(skill.AssetKey(AssetSize.Small)),
			Img("ui.lock.small", skill.NumValue.Map(v => v == 0), zIndex: 1)
		];
	}
}
