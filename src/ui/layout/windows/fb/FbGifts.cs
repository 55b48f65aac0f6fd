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

/// <summary>
/// Always builds ten identical slots, not bound to any gift data; each is a small frame holding a
/// 60x60 sliced shade, and the row scrolls sideways inside the area.
/// </summary>
protected override IObj ContentPane() => WidgetFactory.VDiv(LayoutUnit.Parent, pad: 12)
[
Txt.Accent(LocalizedText.Wnd.Fb.Gifts),
Frame.Shop(2),
Area.Light()[
	((IObj)WidgetFactory.ScrollBox(LayoutUnit.Parent, LayoutUnit.Content, Anchor.LeftMiddle))
	[
	WidgetFactory.HDiv(gap: 12)[Enumerable.Range(0, 10).Select(i => ((IObj)WidgetFactory.Img("ui.frame.small2"))[WidgetFactory.ImgSliced("ui.shade.black50", 60, 60)]).ToArray()]
	]
],
Btn.AlwaysGreen(LocalizedText.Btn.Fb.Sendback, MWindow.Pop, width:352)
];

protected override LocalizedText Title() => LocalizedText.Wnd.Title.Fb.Gifts;
protected override LayoutUnit Width() => 552;
/// <summary>
/// Height follows the content.
/// </summary>
protected override LayoutUnit Height() => LayoutUnit.Content;
}}
