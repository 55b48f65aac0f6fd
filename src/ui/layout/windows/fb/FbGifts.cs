/*
 * Builds a gifts popup with an accented title, a gem shop frame, a horizontally scrolling row of
 * ten identical shaded 60x60 slots, and a green send-back button that pops the window.
 */
using System;
using System.Linq;
using system.localization;
using ui.layout.resource;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.fb
{
public class FbGifts : SimplePopupBase
{
public FbGifts() : base(true, false) {}

protected override IObj ContentPane() => X.VDiv(U.Parent, padL: 12, padR: 12, padT: 12, padB: 12)
[
Txt.Accent(L.Wnd.Fb.Gifts),
Frame.Shop(state.PermanentId.IdGem),
Area.Light()[
	X.ScrollBox(U.Parent, U.Content, Anchor.LeftMiddle)
	[
	X.HDiv(spacing: 12)[Enumerable.Range(0, 10).Select(i => X.Img("ui.frame.small2")[X.ImgSliced("ui.shade.black50", 60, 60)]).ToArray()]
	]
],
Btn.AlwaysGreen(L.Btn.Fb.Sendback, MWindow.Pop, width:352)
];

protected override L Title() => L.Wnd.Title.Fb.Gifts;
protected override U Width() => 552;
/// <summary>
/// Height comes from the content, so the popup fits its stacked rows.
/// </summary>
protected override U Height() => U.Content;
}}
