/*
 * Pools engine objects by type. Get either pops a spare wrap and reactivates it or builds a new
 * GameObject with the components its type needs, and XWrap.Destroy hides a wrap and pushes it
 * back. Each non-root wrap registers with one shared ZTree, which maps a z value to a sibling
 * index so that hierarchy order follows z.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ui.x.support;
using utils.lang;
using Debug = UnityEngine.Debug;

namespace ui.x.pool {
	public class XPool {
		private static XPool _instance;
		/// <summary>
		/// One stack per object type, indexed by the type id returned from GetComponentType; six
		/// types in all.
		/// </summary>
		private readonly Stack<XWrap>[] _pool = new Stack<XWrap>[6];
		private readonly ZTree _zTree = new ZTree();
		/// <summary>
		/// Counts the wraps ever created for each type. PrintStat reports this total minus the
		/// pooled count as in use.
		/// </summary>
		private readonly int[] _totalObjects = new int[6];

		private XPool() {
			for (int i = 0; i < 6; i++) _pool[i] = new Stack<XWrap>();
		}

		/// <summary>
		/// The pool is created lazily on first use.
		/// </summary>
		private static XPool Pool => _instance ?? (_instance = new XPool());

		public static XWrap Get(int type, int z) {
			return Pool.GetInternal(type, z);
		}

		/// <summary>
		/// A reused wrap is reset by Activate; a new one is built at the requested z.
		/// </summary>
		private XWrap GetInternal(int type, int z) {
			if (_pool[type].Count == 0) {
				_totalObjects[type]++;
				if (_totalObjects[type] == 1500) {
					Debug.Log("1.5k");
				}
				return MakeNew(type, z);
			}
			XWrap result = _pool[type].Pop();
			result.Activate(z);
			return result;
		}

		public void DisposeInternal(XWrap wrap) {
			_pool[wrap.Type].Push(wrap);
		}

		private XWrap MakeNew(int type, int z) {
			GameObject newGo = new GameObject();
			var rt = newGo.AddComponent<RectTransform>();
			// Non-root objects are placed under the UI root and get an SButton, which XObj links
			// back to its node; the root gets neither.
			if (type != XType.Root)
				rt.SetParent(UiRoot.GetRootRt());
			Image image = null;
			SButton btn = null;
			TMPro.TextMeshProUGUI txt = null;
			TMPro.TMP_InputField input = null;
			if (type == XType.Image || type == XType.Button || type == XType.Scroll)
				image = newGo.AddComponent<Image>();
			if (type != XType.Root)
				btn = newGo.AddComponent<SButton>();
			if (type == XType.Text)
				txt = newGo.AddComponent<TMPro.TextMeshProUGUI>();
			if (type == XType.Input)
				input = newGo.AddComponent<TMPro.TMP_InputField>();
			// Image, button, text and input are null for types that do not use them.
			return new XWrap(type, newGo, rt, image, btn, txt, input, z, type == XType.Root ? null : _zTree, this);
		}

		public static void PrintStat() {
			string msg = string.Empty;
			for (int i = 0; i < 6; ++i) {
				msg += _typeNames[i] + ":" + (Pool._totalObjects[i] - Pool._pool[i].Count) + "/" + Pool._totalObjects[i] + "  ";
			}
			Debug.Log(msg);
		}

		private static string[] _typeNames = {"Img", "Txt", "Scroll", "Btn", "Root", "Input"};
	}

	public class XWrap {
		public readonly int Type;
		public readonly GameObject Go;
		public readonly RectTransform Transform;
		public readonly Image Image;
		public readonly SButton Btn;
		public readonly TMPro.TextMeshProUGUI TmPro;
		public readonly TMPro.TMP_InputField Input;

		private readonly int _id;
		private readonly ZTree _zTree;
		private readonly XPool _pool;
		private bool _active;
		private int _z;

		public XWrap(int type, GameObject go, RectTransform transform, Image image, SButton btn, TMPro.TextMeshProUGUI text, TMPro.TMP_InputField input, int z, ZTree zTree, XPool pool) {
			Type = type;
			Go = go;
			Transform = transform;
			Image = image;
			Btn = btn;
			TmPro = text;
			Input = input;

			_active = true;
			_z = z;
			_zTree = zTree;
			_pool = pool;
			// Insert returns the id used for later updates and the sibling index for the starting
			// z.
			if (_zTree != null) {
				var t = _zTree.Insert(_z);
				_id = t.First;
				Transform.SetSiblingIndex(t.Second);
			}
		}

		/// <summary>
		/// Resets the transform and the image colour, so a reused wrap carries no state from its
		/// previous node, and re-sorts it for the new z.
		/// </summary>
		public void Activate(int z) {
			_active = true;
			_z = z;
			Go.SetActive(true);
			if (_zTree != null)
				Transform.SetSiblingIndex(_zTree.Update(_id, _z));
			Transform.localPosition = Vector3.zero;
			Transform.localScale = Vector3.one;
			Transform.localRotation = Quaternion.identity;
			if (Image != null)
				Image.color = Color.white;
		}

		/// <summary>
		/// Setting z to int.MaxValue moves the hidden object to the end of the sibling order before
		/// it is pooled. The root has no ZTree and cannot be pooled.
		/// </summary>
		public void Destroy() {
			if (_zTree == null)
				throw new System.InvalidOperationException("Cannot destroy root");
			_active = false;
			Go.SetActive(false);
			_z = int.MaxValue;
			Transform.SetSiblingIndex(_zTree.Update(_id, _z));
			_pool.DisposeInternal(this);
		}

		/// <summary>
		/// The call is ignored for pooled wraps, for an unchanged z and for the root.
		/// </summary>
		public void SetZ(int z) {
			if (_active && _z != z && _zTree != null) {
				_z = z;
				Transform.SetSiblingIndex(_zTree.Update(_id, _z));
			}
		}
	}
}
