using System.Collections.Generic;
using ui.resolution;
using ui.x.core;
using UnityEngine;

namespace ui.x.pool {
	/// <summary>
	/// Component on the engine objects of every node but the root; links the object to its node.
	/// Once per frame ReadPointer turns the pointer into a press on the top-most image or text under
	/// it (the one drawn last), which goes to the button or scroll area it belongs to (the node
	/// itself or its nearest such ancestor), or to nothing; then drags and a release on that node.
	/// </summary>
	public class SButton : MonoBehaviour {
		private static readonly List<SButton> All = new List<SButton>();
		private static IPointerTarget _pressed;
		private static bool _down;

		public XObj Node;

		private void Awake() {
			All.Add(this);
		}

		public static void ReadPointer() {
			bool down = Input.GetMouseButton(0);
			var p = Input.mousePosition;
			// Screen pixels from the bottom left to interface units from the centre, y down.
			double x = (p.x - Screen.width / 2.0) / Ui._scale, y = (Screen.height / 2.0 - p.y) / Ui._scale;
			if (down && !_down) {
				_pressed = Hit(x, y);
				_pressed?.Down(x, y);
			}
			else if (down && _pressed != null)
				_pressed.Drag(x, y);
			else if (!down && _pressed != null) {
				var released = _pressed;
				_pressed = null;
				released.Up(x, y);
			}
			_down = down;
		}

		private static IPointerTarget Hit(double x, double y) {
			XObj top = null;
			int drawn = -1;
			foreach (var b in All) {
				if (!b.gameObject.activeSelf || b.Node == null || b.Node.TryRaycast(x, y, int.MinValue) == -1) continue;
				// The sibling index is the draw order: depth first, then the order of placing.
				int order = b.GetComponent<RectTransform>().GetSiblingIndex();
				if (order > drawn) {
					drawn = order;
					top = b.Node;
				}
			}
			for (var node = top; node != null; node = node.Parent)
				if (node is IPointerTarget target)
					return target;
			return null;
		}
	}

	/// <summary>A node that takes the pointer: press, drag and release, in interface units.</summary>
	public interface IPointerTarget {
		void Down(double x, double y);
		void Drag(double x, double y);
		void Up(double x, double y);
	}
}
