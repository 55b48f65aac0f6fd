using ui.x.iface;
using ui.x.raw;
using UnityEngine;

namespace ui {
	/// <summary>
	/// The root of the interface: screens and layers are added here, and every engine object the
	/// interface makes hangs below GetRootRt.
	/// </summary>
	public static class UiRoot {
		private static XRoot _root;

		public static void Init() {
			_root = new XRoot();
		}

		public static RectTransform GetRootRt() {
			return _root.Transform;
		}

		public static void Add(IObj obj) {
			_root.Add(obj);
		}

		public static void Frame() {
			_root.Frame();
		}
	}
}
