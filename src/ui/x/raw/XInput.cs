using TMPro;
using ui.x.core;
using ui.x.pool;
using ui.x.prop;

namespace ui.x.raw {
	/// <summary>
	/// Text field node: what is typed into its engine field goes to the variable, and a value set on
	/// the variable shows in the field.
	/// </summary>
	public class XInput : XObj {
		private readonly AVar<string> _text;

		public XInput(Box b, AVar<string> text)
			: base(b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, true) {
			_text = text;
			_slot2 = text.MapAction(SetText);
		}

		public override int GetComponentType() {
			return XType.Input;
		}

		protected override void OnConfigure(XWrap wrap) {
			wrap.Go.name = "Input";
			wrap.Input.onValueChanged.RemoveAllListeners();
			wrap.Input.text = _text.Get();
			wrap.Input.onValueChanged.AddListener(Typed);
		}

		protected override void OnDestroy() {
			Wrap.Input.onValueChanged.RemoveAllListeners();
		}

		private void Typed(string value) {
			if (value != _text.Get())
				_text.Set(value);
		}

		private void SetText(string value) {
			if (Wrap != null)
				Wrap.Input.text = value;
		}
	}
}
