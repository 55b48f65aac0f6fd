using ui.q.helpers;
using ui.q.types;
using ui.resolution;
using ui.x.core;
using ui.x.pool;
using ui.x.support;
using UnityEngine;

namespace ui.x.raw {
	/// <summary>
	/// Root of the interface tree: screen sized, always active, and owner of the engine object that
	/// holds every other one. Frame runs one frame of the tree.
	/// </summary>
	public class XRoot : XObj {
		private readonly Mx _screen = ObjPool.GetMx();

		public XRoot() : base(U.FromReal(Ui.ScreenWidth), U.FromReal(Ui.ScreenHeight), 0, 0, 0, 0, Layout.Fixed, Anchor.Middle,
			0, 0, 1, 1, 0, 1, 0, Anchor.Middle, "root", true) {
			_active = true;
			Wrap = XPool.Get(XType.Root, 0);
			Wrap.Go.name = "UiRoot";
		}

		public override int GetComponentType() {
			return XType.Root;
		}

		public RectTransform Transform => Wrap.Transform;

		/// <summary>
		/// Shows and hides nodes, gives out and takes back engine objects, lays the tree out from the
		/// screen size, writes the engine objects, then runs the pre-render hooks.
		/// </summary>
		public void Frame() {
			// Nodes below mark their ancestors when their visibility changes; the root has no parent
			// to resolve against and is always shown, so its mark is dropped.
			_showDirty = false;
			ProcessVisibility();
			UpdateComponents();
			ProcessWidth(0);
			ProcessHeight(0);
			ProcessX();
			ProcessY();
			ApplyProcessing(_screen);
			PreRender();
		}
	}
}
