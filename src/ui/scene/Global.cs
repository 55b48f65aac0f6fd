using ui.x.pool;
using ui.x.raw;
using UnityEngine;

namespace ui.scene {
	/// <summary>
	/// The scene object. The engine makes it, then calls Awake, Start, and Update once a frame. A
	/// frame is: the pointer, the tick handlers, the property changes, then the interface tree. It
	/// also runs the coroutines of code that has no scene object of its own.
	/// </summary>
	public class Global : MonoBehaviour {
		public static Global Instance { get; private set; }

		private void Awake() {
			Instance = this;
		}

		private void Start() {
			UiRoot.Init();
		}

		private void Update() {
			SButton.ReadPointer();
			Ticker.Tick();
			BaseProp.Propagate();
			UiRoot.Frame();
		}
	}
}
