using ui.q.types;
using ui.x.core;
using ui.x.iface;
using ui.x.pool;
using ui.x.prop;
using UnityEngine;
using UnityEngine.UI;

namespace ui.x.raw {
	/// <summary>
	/// Image node. The engine object is named after the asset key and shows the sprite of that key;
	/// without the art the sprite stays empty. A default size is the sprite's size (zero without art).
	/// Colour alpha is multiplied by the node's opacity.
	/// </summary>
	public class XImg : XObj, IImg {
		private readonly ImageMode _mode;
		private Color _color = Color.white;
		private double _fill = 1;
		protected string Key;

		public XImg(Prop<bool> show, Box b, ImageMode mode, ImgKey key)
			: base(show, b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, true) {
			_mode = mode;
			Bind(key);
		}

		public XImg(Box b, ImageMode mode, ImgKey key)
			: base(b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, true) {
			_mode = mode;
			Bind(key);
		}

		private void Bind(ImgKey key) {
			Key = key.Text;
			if (key.Prop != null) {
				Key = key.Prop.Get();
				_slot2 = key.Prop.MapAction(SetKey);
			}
		}

		public override int GetComponentType() {
			return XType.Image;
		}

		public Color Color {
			set {
				_color = value;
				OpacityChanged();
			}
		}

		public double FillPercent {
			set {
				_fill = value;
				if (Wrap != null)
					Wrap.Image.fillAmount = (float)value;
			}
		}

		/// <summary>Fill follows the property; uses the node's second slot, so the key must be fixed.</summary>
		public void BindFill(Prop<double> fill) {
			FillPercent = fill.Get();
			_slot2 = fill.MapAction(v => FillPercent = v);
		}

		protected void SetKey(string key) {
			Key = key;
			if (Wrap != null)
				ShowKey();
		}

		private void ShowKey() {
			Wrap.Go.name = Key;
			Wrap.Image.sprite = Key == null ? null : Resources.Load<Sprite>(Key);
		}

		protected override void OnConfigure(XWrap wrap) {
			ShowKey();
			var img = wrap.Image;
			img.type = _mode == ImageMode.Sliced ? Image.Type.Sliced : _mode == ImageMode.Tiled ? Image.Type.Tiled
				: _mode == ImageMode.Simple ? Image.Type.Simple : Image.Type.Filled;
			img.fillMethod = _mode == ImageMode.SkillRadial ? Image.FillMethod.Radial360 : Image.FillMethod.Horizontal;
			img.fillOrigin = _mode == ImageMode.FilledRight ? 1 : 0;
			img.fillAmount = (float)_fill;
			OpacityChanged();
		}

		protected override void OpacityChanged() {
			if (Wrap == null) return;
			var c = _color;
			c.a *= (float)RealOpacity;
			Wrap.Image.color = c;
		}

		protected override IClippable GetClippable() {
			return Wrap.Image;
		}

		protected override double DefaultWidth() {
			var sprite = Key == null ? null : Resources.Load<Sprite>(Key);
			return sprite == null ? 0 : sprite.rect.width;
		}

		protected override double DefaultHeight() {
			var sprite = Key == null ? null : Resources.Load<Sprite>(Key);
			return sprite == null ? 0 : sprite.rect.height;
		}
	}

	/// <summary>An asset key given as is or as a property.</summary>
	public struct ImgKey {
		public readonly string Text;
		public readonly Prop<string> Prop;

		private ImgKey(string text, Prop<string> prop) {
			Text = text;
			Prop = prop;
		}

		public static implicit operator ImgKey(string key) => new ImgKey(key, null);
		public static implicit operator ImgKey(Prop<string> key) => new ImgKey(null, key);
	}
}
