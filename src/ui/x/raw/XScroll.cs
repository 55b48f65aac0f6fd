using System;
using ui.resolution;
using ui.x.core;
using ui.x.iface;
using ui.x.pool;
using UnityEngine;
using UnityEngine.UI;

namespace ui.x.raw {
	/// <summary>
	/// Scroll area. Content taller than the area starts at its top and moves up by the scroll offset,
	/// which a drag changes and which is kept between zero and the overflow. Nodes below it are culled
	/// or clipped against SRect, the area's rectangle in engine units.
	/// </summary>
	public class XScroll : XObj, IScroll, IPointerTarget {
		public Rect SRect;
		private double _scroll, _dragFrom, _scrollFrom;

		public XScroll(Box b)
			: base(b.W, b.H, b.PadL, b.PadR, b.PadT, b.PadB, b.Layout, b.Anchor, b.X, b.Y, b.Sx, b.Sy, b.Angle, b.Opacity, b.Z, b.Alignment, b.Id, true) {
			CurScroll = this;
		}

		public override int GetComponentType() {
			return XType.Scroll;
		}

		public double ScrollY {
			set { _scroll = value; }
		}

		public void UpdateRect() {
			var p = WorldMx.GetPosCached(Ui._scale);
			float w = (float)(_realW * Ui._scale), h = (float)(_realH * Ui._scale);
			SRect = new Rect(p.x - w / 2, p.y - h / 2, w, h);
		}

		protected override void OnConfigure(XWrap wrap) {
			// The area itself shows nothing; its image only takes the pointer.
			wrap.Go.name = "Scroll";
			wrap.Image.sprite = null;
			wrap.Image.color = new Color(1f, 1f, 1f, 0f);
		}

		protected override IClippable GetClippable() {
			return Wrap.Image;
		}

		protected override void ProcessY() {
			base.ProcessY();
			double inner = _realH - _padT - _padB, overflow = 0;
			for (int i = 0; i < BChildren.Count; i++)
				if (Active(BChildren[i]))
					overflow = Math.Max(overflow, RealH(BChildren[i]) - inner);
			_scroll = Math.Max(0, Math.Min(_scroll, overflow));
			for (int i = 0; i < BChildren.Count; i++) {
				XObj c = BChildren[i];
				if (Active(c) && RealH(c) > inner)
					RealY(c, -_realH / 2 + _padT + RealH(c) / 2 - _scroll);
			}
		}

		public void Down(double x, double y) {
			_dragFrom = y;
			_scrollFrom = _scroll;
		}

		public void Drag(double x, double y) {
			_scroll = _scrollFrom + _dragFrom - y;
		}

		public void Up(double x, double y) { }
	}
}
