using System;
using System.Collections;
using System.IO;
using api;
using library.root;
using state;
using state.utils;
using system.localization;
using system.net;
using system.ws;
using ui.layout;
using ui.layout.windows;
using ui.managers;
using ui.managers.spam;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.pool;
using ui.x.prop;
using ui.x.raw;
using ui.x.support;
using UnityEngine;
using utils.SimpleJSON;

namespace ui.scene {
	/// <summary>
	/// The scene object. The engine makes it, then calls Awake, Start, and Update once a frame. A
	/// frame is: the pointer, the tick handlers, the property changes, then the interface tree. It
	/// also runs the coroutines of code that has no scene object of its own.
	/// </summary>
	public class Global : MonoBehaviour {
		public static Global Instance { get; private set; }

		private readonly AVar<L> _step = new AVar<L>(L.Fixed(""));
		private string _error;

		private void Awake() {
			Instance = this;
		}

		private void Start() {
			UiRoot.Init();
			L.InitLocal();
			StartCoroutine(Boot());
		}

		private void Update() {
			SButton.ReadPointer();
			Ticker.Tick();
			BaseProp.Propagate();
			UiRoot.Frame();
		}

		/// <summary>
		/// Starts the game (after the bundled language): the push link, the assets from the server,
		/// the downloaded language, the game data, the player's state, then the world map. The
		/// loader names each step; a step that fails shows an error whose button starts again. The
		/// link, the game data and the downloaded language are made once, so a start again after
		/// them goes on from the player's state.
		/// </summary>
		private IEnumerator Boot() {
			IObj loader = X.DivFixed(U.Parent, U.Parent, Anchor.Middle, zIndex: 25000)[Txt.Accent(_step)];
			UiRoot.Add(loader);
			_error = null;
			WebSocketWrapper.InitInstance();

			if (!GameState.LibInit) {
				_step.Set(L.Loader.Indexer);
				JSONNode index = null;
				yield return Get("/assets/index", text => index = JSON.Parse(text));
				var files = index?["files"].AsArray;
				for (int i = 0; i < files?.Count; i++) {
					_step.Set(L.Loader.DownloadAssets(i + 1, files.Count));
					var name = files[i].Value;
					yield return Get("/assets/" + name, text => Save(name, text));
				}

				if (_error == null) {
					_step.Set(L.Loader.SetLanguage);
					yield return null;
					Try(L.SetLanguage);
					_step.Set(L.Loader.InitLib);
					yield return null;
					Try(() => GameState.InitFromLib(new LibRoot(JSON.Parse(File.ReadAllText(AssetPath("library.json"))))));
				}
			}

			if (_error == null) {
				_step.Set(L.Loader.LoadAssets);
				JSONNode snapshot = null;
				var done = false;
				Phoenix.AddAuthQuery(new JSONObject(), "userState", n => n, reply => {
					if (reply["errorKey"] != null)
						_error = reply["errorKey"];
					else
						snapshot = reply["data"];
					done = true;
				}, error => {
					_error = error;
					done = true;
				}, 0);
				yield return new WaitUntil(() => done);
				if (snapshot != null) {
					GameState.UpdateState(snapshot);
					GameState.AuthCompleted = true;
					PlayerLevelsInfo.SetAndCheckPlayerLevel();
				}
			}

			loader.Destroy();
			if (_error != null) {
				Debug.LogError("Start failed: " + _error);
				MWindow.Push(new InitErrorWindow(() => StartCoroutine(Boot())));
				yield break;
			}

			MMain.StageMap();
			MHeader.Default();
			MFooter.Navigation(NavigationKind.InMap);
			SpamManager.MetaTrigger();
		}

		private YieldInstruction Get(string path, Action<string> onOk) {
			var done = false;
			Http.Get(Phoenix.Server + path, text => {
				Try(() => onOk(text));
				done = true;
			}, error => {
				_error = error;
				done = true;
			});
			return new WaitUntil(() => done);
		}

		private void Try(Action step) {
			try {
				step();
			}
			catch (Exception e) {
				_error = e.Message;
			}
		}

		private static string AssetPath(string name) {
			return Application.persistentDataPath + "/assets/" + name;
		}

		private static void Save(string name, string text) {
			var path = AssetPath(name);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
		}
	}
}
