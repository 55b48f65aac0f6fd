/*
 * Builds interface nodes by wrapping a Box, which carries size, padding, placement, scale, angle,
 * opacity and depth, in an XDiv, XImg, XBtn, XAni, XInput or XScroll. Each public form only fills
 * in defaults and hands its arguments to a private box builder or an inline Box. DivBox and
 * FixedDivBox turn a missing size into U.Content, while ImgBox, BtnBox, FixedBox and the sliced
 * images use U.Default. Overloads that take a show property pass it to the node constructor ahead
 * of the box. Progress bars are composed here from a sliced back image and a filled child bound to
 * a value.
 */
using ui.q.types;
using ui.x.iface;
using ui.x.prop;
using ui.x.raw;
using ui.x.support;
using UnityEngine.Events;

namespace ui.x {
	/// <summary>
	/// Factory of interface nodes. Div, HDiv (row), VDiv (column), GridDiv and the images and buttons
	/// are block nodes, laid out by their parent; the *Fixed forms are free nodes, placed by their own
	/// anchor on the parent plus x and y. A size left out (null) means Content for containers and
	/// Default (the sprite's size) for images. A depth (zIndex) of 100 or less is relative to the
	/// parent, above 100 it is absolute. The forms that take show are shown while it is true.
	/// </summary>
	public static class X {
		/// <summary>
		/// The depth defaults to 1, and sx and sy scale the box. The anchor parameter reaches
		/// DivBox as the box's alignment, not as a fixed-layout anchor.
		/// </summary>
		public static IObj Div(U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XDiv(DivBox(w, h, padL, padR, padT, padB, anchor, sx, sy, zIndex, id));
		}

		/// <summary>
		/// Builds the same box as the plain Div, with show passed to XDiv's constructor ahead of
		/// it.
		/// </summary>
		public static IObj Div(Prop<bool> show, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XDiv(show, DivBox(w, h, padL, padR, padT, padB, anchor, sx, sy, zIndex, id));
		}

		/// <summary>
		/// Lays children out in a row with spacing between them. Unlike Div and VDiv, HDiv takes no
		/// scale and passes 1 and 1 to DivBox.
		/// </summary>
		public static IObj HDiv(U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, int zIndex = 1, string id = null) {
			return new XDiv(DivBox(w, h, padL, padR, padT, padB, anchor, 1, 1, zIndex, id), XDiv.Flow.Row, spacing);
		}

		public static IObj HDiv(Prop<bool> show, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, int zIndex = 1, string id = null) {
			return new XDiv(show, DivBox(w, h, padL, padR, padT, padB, anchor, 1, 1, zIndex, id), XDiv.Flow.Row, spacing);
		}

		/// <summary>
		/// Lays children out in a column with spacing between them, and keeps the sx and sy that
		/// HDiv lacks.
		/// </summary>
		public static IObj VDiv(U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XDiv(DivBox(w, h, padL, padR, padT, padB, anchor, sx, sy, zIndex, id), XDiv.Flow.Column, spacing);
		}

		public static IObj VDiv(Prop<bool> show, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XDiv(show, DivBox(w, h, padL, padR, padT, padB, anchor, sx, sy, zIndex, id), XDiv.Flow.Column, spacing);
		}

		/// <summary>
		/// Builds its Box inline instead of using FixedDivBox, which makes it the only fixed div
		/// that takes a scale. It passes null for alignment. Its parameter order also differs from
		/// HDivFixed's: x and y come right after anchor, padding follows, and sy is last, after id.
		/// </summary>
		public static IObj DivFixed(U w = null, U h = null, Anchor anchor = null, double x = 0, double y = 0,
			double padL = 0, double padR = 0, double padT = 0, double padB = 0, int zIndex = 1, double sx = 1, string id = null, double sy = 1) {
			return new XDiv(new Box(w ?? U.Content, h ?? U.Content, padL, padR, padT, padB, Layout.Fixed, anchor, null, x, y, sx, sy, z: zIndex, id: id));
		}

		/// <summary>
		/// Places a free row at anchor plus x and y on its parent. The anchor and the alignment
		/// reach the Box as separate arguments, and the row takes no scale.
		/// </summary>
		public static IObj HDivFixed(U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, double x = 0, double y = 0, Anchor alignment = null, int zIndex = 1, string id = null) {
			return new XDiv(FixedDivBox(w, h, padL, padR, padT, padB, anchor, x, y, alignment, zIndex, id), XDiv.Flow.Row, spacing);
		}

		public static IObj VDivFixed(U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacing = 0, Anchor anchor = null, double x = 0, double y = 0, Anchor alignment = null, int zIndex = 1, string id = null) {
			return new XDiv(FixedDivBox(w, h, padL, padR, padT, padB, anchor, x, y, alignment, zIndex, id), XDiv.Flow.Column, spacing);
		}

		/// <summary>Cells of cellW by cellH, cols to a row, with spacingX and spacingY between them.</summary>
		public static IObj GridDiv(U w, U h, int cols, double cellW, double cellH, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			double spacingX = 0, double spacingY = 0, Anchor anchor = null) {
			// The depth is always 1 and there is no id. The cell shape goes to XDiv's grid
			// constructor instead of a flow, and a null w or h becomes U.Content through DivBox.
			return new XDiv(DivBox(w, h, padL, padR, padT, padB, anchor, 1, 1, 1, null), cols, cellW, cellH, spacingX, spacingY);
		}

		/// <summary>
		/// A single scale value is applied to both sx and sy through ImgBox, and there is no
		/// padding, anchor or id.
		/// </summary>
		public static IImg Img(ImgKey key, U w = null, U h = null, ImageMode mode = ImageMode.Simple, int zIndex = 1, double scale = 1) {
			return new XImg(ImgBox(w, h, zIndex, scale), mode, key);
		}

		public static IImg Img(ImgKey key, Prop<bool> show, U w = null, U h = null, ImageMode mode = ImageMode.Simple, int zIndex = 1, double scale = 1) {
			return new XImg(show, ImgBox(w, h, zIndex, scale), mode, key);
		}

		/// <summary>
		/// Among image forms, only ImgFixed and AniFixed take an angle. Opacity is always passed as
		/// 1.
		/// </summary>
		public static IImg ImgFixed(ImgKey key, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, Anchor alignment = null, double x = 0, double y = 0, double sx = 1, double sy = 1, double angle = 0, int zIndex = 1, string id = null) {
			return new XImg(FixedBox(w, h, padL, padR, padT, padB, anchor, alignment, x, y, sx, sy, angle, 1, zIndex, id), ImageMode.Simple, key);
		}

		public static IImg ImgFixed(ImgKey key, Prop<bool> show, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, Anchor alignment = null, double x = 0, double y = 0, double sx = 1, double sy = 1, double angle = 0, int zIndex = 1, string id = null) {
			return new XImg(show, FixedBox(w, h, padL, padR, padT, padB, anchor, alignment, x, y, sx, sy, angle, 1, zIndex, id), ImageMode.Simple, key);
		}

		/// <summary>
		/// Builds its box inline. The parameter named anchor becomes the box's alignment and no
		/// Layout.Fixed is set, so the image stays a block node.
		/// </summary>
		public static IImg ImgSliced(ImgKey key, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XImg(new Box(w ?? U.Default, h ?? U.Default, padL, padR, padT, padB, alignment: anchor, sx: sx, sy: sy, z: zIndex, id: id), ImageMode.Sliced, key);
		}

		/// <summary>
		/// Unlike the overload above, this one takes no sx or sy and passes neither to the Box.
		/// </summary>
		public static IImg ImgSliced(ImgKey key, Prop<bool> show, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, int zIndex = 1, string id = null) {
			return new XImg(show, new Box(w ?? U.Default, h ?? U.Default, padL, padR, padT, padB, alignment: anchor, z: zIndex, id: id), ImageMode.Sliced, key);
		}

		/// <summary>
		/// Passes null for alignment, an angle of 0 and an opacity of 1 to FixedBox.
		/// </summary>
		public static IImg ImgSlicedFixed(ImgKey key, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double x = 0, double y = 0, double sx = 1, double sy = 1, int zIndex = 1, string id = null) {
			return new XImg(FixedBox(w, h, padL, padR, padT, padB, anchor, null, x, y, sx, sy, 0, 1, zIndex, id), ImageMode.Sliced, key);
		}

		/// <summary>
		/// The box has a default size, depth 1 and scale 1. How full the image is gets set later on
		/// the node, as Bar does with FillPercent or BindFill.
		/// </summary>
		public static IImg ImgFilledLeft(string key) {
			return new XImg(ImgBox(null, null, 1, 1), ImageMode.FilledLeft, key);
		}

		public static IImg ImgFilledRight(string key) {
			return new XImg(ImgBox(null, null, 1, 1), ImageMode.FilledRight, key);
		}

		/// <summary>
		/// Despite the name, this form uses ImageMode.SkillRadial.
		/// </summary>
		public static IImg ImgFilledRadial(string key) {
			return new XImg(ImgBox(null, null, 1, 1), ImageMode.SkillRadial, key);
		}

		/// <summary>
		/// The animation node has a default size and no padding, alignment or id. The config goes
		/// to XAni together with the key.
		/// </summary>
		public static IImg AniFixed(string key, AniConfig config, Anchor anchor = null, double x = 0, double y = 0, double angle = 0, int zIndex = 1) {
			return new XAni(FixedBox(null, null, 0, 0, 0, 0, anchor, null, x, y, 1, 1, angle, 1, zIndex, null), key, config);
		}

		/// <summary>With r set the button shrinks while pressed.</summary>
		public static IBtn Btn(ImgKey key, UnityAction handler, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, int zIndex = 1, string id = null, double opacity = 1, bool r = false) {
			// BtnBox turns a null size into U.Default and carries the opacity. The r flag passes
			// straight through to XBtn.
			return new XBtn(BtnBox(w, h, padL, padR, padT, padB, anchor, 1, 1, opacity, zIndex, id), ImageMode.Simple, key, handler, r);
		}

		public static IBtn Btn(ImgKey key, Prop<bool> show, UnityAction handler, U w = null, U h = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, int zIndex = 1, string id = null, double opacity = 1, bool r = false) {
			return new XBtn(show, BtnBox(w, h, padL, padR, padT, padB, anchor, 1, 1, opacity, zIndex, id), ImageMode.Simple, key, handler, r);
		}

		/// <summary>
		/// Both BtnFixed overloads pass false for r, so a fixed button never shrinks while pressed.
		/// They take no padding or scale either.
		/// </summary>
		public static IBtn BtnFixed(ImgKey key, UnityAction handler, U w = null, U h = null, Anchor anchor = null, double x = 0, double y = 0,
			double opacity = 1, int zIndex = 1) {
			return new XBtn(FixedBox(w, h, 0, 0, 0, 0, anchor, null, x, y, 1, 1, 0, opacity, zIndex, null), ImageMode.Simple, key, handler, false);
		}

		public static IBtn BtnFixed(ImgKey key, Prop<bool> show, UnityAction handler, U w = null, U h = null, Anchor anchor = null, double x = 0, double y = 0,
			double opacity = 1, int zIndex = 1) {
			return new XBtn(show, FixedBox(w, h, 0, 0, 0, 0, anchor, null, x, y, 1, 1, 0, opacity, zIndex, null), ImageMode.Simple, key, handler, false);
		}

		public static IBtn BtnSliced(ImgKey key, UnityAction handler, U width = null, U height = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double sx = 1, double sy = 1, double opacity = 1, int zIndex = 1, string id = null, bool r = false) {
			return new XBtn(BtnBox(width, height, padL, padR, padT, padB, anchor, sx, sy, opacity, zIndex, id), ImageMode.Sliced, key, handler, r);
		}

		public static IBtn BtnSliced(ImgKey key, Prop<bool> show, UnityAction handler, U width = null, U height = null, double padL = 0, double padR = 0, double padT = 0, double padB = 0,
			Anchor anchor = null, double sx = 1, double sy = 1, double opacity = 1, int zIndex = 1, string id = null, bool r = false) {
			return new XBtn(show, BtnBox(width, height, padL, padR, padT, padB, anchor, sx, sy, opacity, zIndex, id), ImageMode.Sliced, key, handler, r);
		}

		/// <summary>
		/// This form exists only with a show property, passes false for r, and, unlike BtnFixed,
		/// accepts padding, alignment and scale.
		/// </summary>
		public static IBtn BtnSlicedFixed(ImgKey key, Prop<bool> show, UnityAction handler, Anchor anchor = null, double x = 0, double y = 0, U w = null, U h = null,
			double padL = 0, double padR = 0, double padT = 0, double padB = 0, Anchor alignment = null, double sx = 1, double sy = 1, double opacity = 1, int zIndex = 1) {
			return new XBtn(show, FixedBox(w, h, padL, padR, padT, padB, anchor, alignment, x, y, sx, sy, 0, opacity, zIndex, null), ImageMode.Sliced, key, handler, false);
		}

		/// <summary>Adds the children and gives the parent back, like the indexer.</summary>
		public static IObj With(this IObj parent, params IObj[] children) {
			return parent[children];
		}

		/// <summary>A text field bound to text: typing sets it, setting it shows in the field.</summary>
		public static IObj Input(AVar<string> text, U w, U h) {
			// The w and h values go to Box as given, with no default substituted for null.
			return new XInput(new Box(w, h), text);
		}

		/// <summary>Vertical scroll area; anchor aligns content that fits.</summary>
		public static IScroll ScrollBox(U w, U h, Anchor anchor) {
			// The anchor becomes the box's alignment, and the sizes pass through without defaults.
			return new XScroll(new Box(w, h, alignment: anchor));
		}

		/// <summary>Bar of the given width filled to value (0 to 1); style 0 green, 1 green filling from the right, 2 red.</summary>
		public static IObj ProgressBar(double width, Prop<double> value, int style = 0) {
			// Binds the fill to value, so later changes of the property move the fill. The forms
			// below set FillPercent once instead.
			var bar = Bar(width, style, out var fill);
			fill.BindFill(value);
			return bar;
		}

		public static IObj ProgressGreen(double width, double value) {
			return Bar(width, 0, value);
		}

		public static IObj ProgressGreenRtl(double width, double value) {
			return Bar(width, 1, value);
		}

		public static IObj ProgressRed(double width, double value) {
			return Bar(width, 2, value);
		}

		/// <summary>
		/// Sets the fill once. For example, ProgressRed(300, 0.25) gives a back 300 wide with a red
		/// fill at 0.25.
		/// </summary>
		private static IObj Bar(double width, int style, double value) {
			var bar = Bar(width, style, out var fill);
			fill.FillPercent = value;
			return bar;
		}

		/// <summary>
		/// The style picks both the fill mode and the sprite. Style 1 fills green from the right,
		/// style 2 fills red from the left, and any other value, 0 included, fills green from the
		/// left. The fill is sized to its parent, a sliced back of the given width with a default
		/// height.
		/// </summary>
		private static IObj Bar(double width, int style, out XImg fill) {
			fill = new XImg(new Box(U.Parent, U.Parent), style == 1 ? ImageMode.FilledRight : ImageMode.FilledLeft, style == 2 ? "ui.bar.red" : "ui.bar.green");
			return ImgSliced("ui.bar.back", width)[fill];
		}

		/// <summary>
		/// The anchor of the public forms arrives here as the box's alignment. A null size becomes
		/// U.Content, so a container grows to fit its children.
		/// </summary>
		private static Box DivBox(U w, U h, double padL, double padR, double padT, double padB, Anchor alignment, double sx, double sy, int z, string id) {
			return new Box(w ?? U.Content, h ?? U.Content, padL, padR, padT, padB, alignment: alignment, sx: sx, sy: sy, z: z, id: id);
		}

		/// <summary>
		/// Works like DivBox, but uses fixed layout with both an anchor and an alignment plus x and
		/// y, and passes no scale.
		/// </summary>
		private static Box FixedDivBox(U w, U h, double padL, double padR, double padT, double padB, Anchor anchor, double x, double y, Anchor alignment, int z, string id) {
			return new Box(w ?? U.Content, h ?? U.Content, padL, padR, padT, padB, Layout.Fixed, anchor, alignment, x, y, z: z, id: id);
		}

		/// <summary>
		/// Turns a null size into U.Default and uses one scale factor for both axes.
		/// </summary>
		private static Box ImgBox(U w, U h, int z, double scale) {
			return new Box(w ?? U.Default, h ?? U.Default, sx: scale, sy: scale, z: z);
		}

		/// <summary>
		/// Matches DivBox except that a null size becomes U.Default rather than U.Content, and it
		/// also carries opacity.
		/// </summary>
		private static Box BtnBox(U w, U h, double padL, double padR, double padT, double padB, Anchor alignment, double sx, double sy, double opacity, int z, string id) {
			return new Box(w ?? U.Default, h ?? U.Default, padL, padR, padT, padB, alignment: alignment, sx: sx, sy: sy, opacity: opacity, z: z, id: id);
		}

		/// <summary>
		/// This builder passes every Box field by position, angle and opacity included. Every free
		/// image, button and animation form in this class goes through it, with a null size
		/// becoming U.Default.
		/// </summary>
		private static Box FixedBox(U w, U h, double padL, double padR, double padT, double padB, Anchor anchor, Anchor alignment,
			double x, double y, double sx, double sy, double angle, double opacity, int z, string id) {
			return new Box(w ?? U.Default, h ?? U.Default, padL, padR, padT, padB, Layout.Fixed, anchor, alignment, x, y, sx, sy, angle, opacity, z, id);
		}
	}
}
