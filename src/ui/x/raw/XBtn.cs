using System;
using tutor.tag;
using ui.q.types;
using ui.x.iface;
using ui.x.pool;
using ui.x.prop;
using UnityEngine.Events;

namespace ui.x.raw {
	/// <summary>
	/// Button: an image whose tap (press and release over it) runs the interceptor, when one is
	/// set, then the handler. A tagged button is found by its tag (TagStorage) while it is shown.
	/// Inside a scroll area a press that moves further than DragStart becomes a scroll of that area
	/// and taps nothing. With press set the button shrinks while held.
	/// </summary>
	public class XBtn : XImg, IBtn, IPointerTarget {
		private const double DragStart = 10, PressScale = 0.9;
		private readonly UnityAction _handler;
		private readonly bool _press;
		private Action _interceptor;
		private double _downY;
		public bool IsScrolling;
		public string Tag;

		public XBtn(Prop<bool> show, Box b, ImageMode mode, ImgKey key, UnityAction handler, bool press) : base(show, b, mode, key) {
			_handler = handler;
			_press = press;
		}

		public XBtn(Box b, ImageMode mode, ImgKey key, UnityAction handler, bool press) : base(b, mode, key) {
			_handler = handler;
			_press = press;
		}

		public override int GetComponentType() {
			return XType.Button;
		}

		protected override void OnConfigure(XWrap wrap) {
			base.OnConfigure(wrap);
			if (Tag != null)
				TagStorage.Create(this, Tag);
		}

		protected override void OnDestroy() {
			if (Tag != null && TagStorage.HasTag(Tag) && TagStorage.Find(Tag) == this)
				TagStorage.Destroy(Tag);
		}

		public void SetTag(string tag) {
			Tag = tag;
		}

		public void Intercept(Action interceptor) {
			_interceptor = interceptor;
		}

		public void Down(double x, double y) {
			_downY = y;
			IsScrolling = false;
			if (_press) {
				ScaleX *= PressScale;
				ScaleY *= PressScale;
			}
		}

		public void Drag(double x, double y) {
			if (!IsScrolling && CurScroll != null && Math.Abs(y - _downY) > DragStart) {
				IsScrolling = true;
				CurScroll.Down(x, _downY);
			}
			if (IsScrolling)
				CurScroll.Drag(x, y);
		}

		public void Up(double x, double y) {
			if (_press) {
				ScaleX /= PressScale;
				ScaleY /= PressScale;
			}
			if (IsScrolling) {
				IsScrolling = false;
				return;
			}
			if (TryRaycast(x, y, int.MinValue) == -1)
				return;
			_interceptor?.Invoke();
			_handler?.Invoke();
		}
	}
}
