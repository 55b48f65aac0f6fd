using system.localization;
using TMPro;
using ui.q.raw.txt;
using ui.resolution;
using ui.x.core;
using ui.x.pool;
using ui.x.prop;
using UnityEngine;
using UnityEngine.UI;

namespace ui.x.raw {
	/// <summary>
	/// Text node in a text style. A default size is the size the text needs: one line, or, with
	/// wrapping, as many lines as the node's width takes. The font size is in interface units; the
	/// engine object gets it scaled like every other size.
	/// </summary>
	public class XTxt : XObj {
		private static TextMeshProUGUI _measure;
		private readonly TextStyle _style;
		private readonly TextAlignmentOptions _align;
		private readonly bool _wrap, _ellipsis;
		private string _text;

		public XTxt(Box b, TextStyle style, TxtValue text, TextAlignmentOptions align, bool wrap, bool ellipsis)
			: base(b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, true) {
			_style = style;
			_align = align;
			_wrap = wrap;
			_ellipsis = ellipsis;
			_text = (text.Prop != null ? text.Prop.Get() : text.Text)?.Translation;
			if (text.Prop != null)
				_slot2 = text.Prop.MapAction(SetText);
		}

		private void SetText(L text) {
			_text = text?.Translation;
			if (Wrap != null)
				Wrap.TmPro.text = _text;
		}

		public override int GetComponentType() {
			return XType.Text;
		}

		protected override void OnConfigure(XWrap wrap) {
			var tm = wrap.TmPro;
			wrap.Go.name = "Txt";
			tm.text = _text;
			tm.font = _style.Face.FontAsset;
			tm.fontSize = (float)(_style.Size * Ui._scale);
			tm.alignment = _align;
			tm.enableWordWrapping = _wrap;
			tm.overflowMode = _ellipsis ? TextOverflowModes.Ellipsis : TextOverflowModes.Overflow;
			tm.enableVertexGradient = _style.Gradient;
			tm.colorGradient = new VertexGradient(_style.Top, _style.Top, _style.Bottom, _style.Bottom);
			OpacityChanged();
		}

		protected override void OpacityChanged() {
			if (Wrap == null) return;
			Color c = _style.Color;
			c.a *= (float)RealOpacity;
			Wrap.TmPro.color = c;
		}

		protected override IClippable GetClippable() {
			return Wrap.TmPro;
		}

		private Vector2 Measure(double width) {
			if (_measure == null)
				_measure = new GameObject("Measure").AddComponent<TextMeshProUGUI>();
			_measure.font = _style.Face.FontAsset;
			_measure.fontSize = _style.Size;
			_measure.enableWordWrapping = _wrap;
			return _measure.GetPreferredValues(_text ?? "", (float)width, 0f);
		}

		protected override double DefaultWidth() {
			return Measure(0).x;
		}

		protected override double DefaultHeight() {
			return Measure(_wrap ? _realW : 0).y;
		}
	}

	/// <summary>A text given as is, as a property, or as a number (shortened as L shows numbers).</summary>
	public struct TxtValue {
		public readonly L Text;
		public readonly Prop<L> Prop;

		private TxtValue(L text, Prop<L> prop) {
			Text = text;
			Prop = prop;
		}

		public static implicit operator TxtValue(L text) => new TxtValue(text, null);
		public static implicit operator TxtValue(Prop<L> text) => new TxtValue(null, text);
		public static implicit operator TxtValue(int number) => new TxtValue((L)number, null);
	}
}
