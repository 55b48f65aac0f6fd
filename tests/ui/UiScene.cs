using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using GameServerStandIn;
using state;
using TMPro;
using ui;
using ui.q.types;
using ui.managers;
using ui.scene;
using ui.x;
using ui.x.core;
using ui.x.iface;
using ui.x.support;
using UnityEngine;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// One scene for all interface and game tests, as a player starts it: the server stand-in on a
    /// free port of this machine (GAME_SERVER points the client at it), then the Global object,
    /// then frames until the start-up has loaded the player's state. The server refuses the player's
    /// state twice, so Restart is tapped once while the push link's settings are held back on their
    /// way and once after the link is up, and every test runs after a start again. The screen is
    /// the stand-in's default, 1080 by 1920 pixels, so one interface unit is one pixel.
    /// </summary>
    public class UiScene
    {
        public static GameServer Server { get; private set; }

        public UiScene()
        {
            Server = GameServer.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("GAME_SERVER", Server.BaseUrl);
            var userState = Rpcs.Methods["userState"];
            Rpcs.Methods["userState"] = (p, u) => throw new RpcError("T_ERROR_NOT_FOUND");
            Server.PushdGate.Reset();
            new GameObject("Global").AddComponent<Global>();
            Frame();
            RunUntil(() => Texts().Contains("Restart"));
            Tap("Restart");
            Server.PushdGate.Set();
            RunUntil(() => Server.Connections == 1 && Texts().Contains("Restart"));
            Rpcs.Methods["userState"] = userState;
            Tap("Restart");
            RunUntil(() => GameState.AuthCompleted);
        }

        /// <summary>Each run starts from a clean store on the device, so no test sees what an earlier run saved.</summary>
        [ModuleInitializer]
        internal static void CleanStore()
        {
            File.Delete(Application.persistentDataPath + "/storage.json");
        }

        public static void Frame()
        {
            PlayerLoop.Frame(1f / 60);
        }

        /// <summary>
        /// Frames until the condition holds, while the server answers in the background, then one
        /// more, so that what follows from it shows.
        /// </summary>
        public static void RunUntil(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                Frame();
                Thread.Sleep(2);
            }
            Frame();
        }

        /// <summary>Frames until the spinner of a call to the server is gone.</summary>
        public static void Settle()
        {
            RunUntil(() => !MOverlay.IsSpinning);
        }

        /// <summary>
        /// Puts a test's own nodes on the screen, above the game's screens and windows.
        /// </summary>
        public static T Add<T>(T node) where T : IObj
        {
            UiRoot.Add(X.DivFixed(U.Parent, U.Parent, Anchor.Middle, zIndex: 40000)[node]);
            return node;
        }

        public static RectTransform Rt(IObj node)
        {
            return ((XObj)node).GetGo().GetComponent<RectTransform>();
        }

        /// <summary>How many shown objects have this art key.</summary>
        public static int Drawn(string key)
        {
            var root = UiRoot.GetRootRt();
            var n = 0;
            for (int i = 0; i < root.childCount; i++)
                if (root.GetChild(i).gameObject.activeSelf && root.GetChild(i).gameObject.name == key)
                    n++;
            return n;
        }

        /// <summary>Where the first shown object of this art key is, from the screen centre, y up.</summary>
        public static Vector3 Where(string key)
        {
            var root = UiRoot.GetRootRt();
            for (int i = 0; i < root.childCount; i++)
                if (root.GetChild(i).gameObject.activeSelf && root.GetChild(i).gameObject.name == key)
                    return root.GetChild(i).localPosition;
            Assert.Fail("nothing shows " + key);
            return default;
        }

        /// <summary>The texts on the screen now.</summary>
        public static List<string> Texts()
        {
            var root = UiRoot.GetRootRt();
            var texts = new List<string>();
            for (int i = 0; i < root.childCount; i++)
            {
                var rt = root.GetChild(i);
                var text = rt.GetComponent<TextMeshProUGUI>();
                if (rt.gameObject.activeSelf && text != null)
                    texts.Add(text.text);
            }
            return texts;
        }

        /// <summary>
        /// A tap on what shows these words, or the image of this art key: the one drawn first of
        /// them, or the one at index. A button's label or icon stands inside the button.
        /// </summary>
        public static void Tap(string wordsOrKey, int index = 0)
        {
            var root = UiRoot.GetRootRt();
            for (int i = 0; i < root.childCount; i++)
            {
                var rt = root.GetChild(i);
                if (rt.gameObject.activeSelf && (rt.GetComponent<TextMeshProUGUI>()?.text == wordsOrKey || rt.gameObject.name == wordsOrKey) && index-- == 0)
                {
                    Tap(rt.localPosition.x, -rt.localPosition.y);
                    return;
                }
            }
            Assert.Fail("nothing shows " + wordsOrKey + " in " + string.Join(" | ", Texts()));
        }

        /// <summary>Types into the first text field shown, as a player would.</summary>
        public static void Type(string text)
        {
            var root = UiRoot.GetRootRt();
            for (int i = 0; i < root.childCount; i++)
            {
                var field = root.GetChild(i).GetComponent<TMP_InputField>();
                if (root.GetChild(i).gameObject.activeSelf && field != null)
                {
                    field.text = text;
                    Frame();
                    return;
                }
            }
            Assert.Fail("no text field shows");
        }

        /// <summary>A tap at a point in interface units from the screen centre, y down; a player taps only on the screen.</summary>
        public static void Tap(double x, double y)
        {
            Assert.True(Math.Abs(x) <= 540 && Math.Abs(y) <= 960, "off the screen: " + x + ", " + y);
            Input.mousePosition = new Vector3((float)(540 + x), (float)(960 - y), 0f);
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }
    }

    [CollectionDefinition("ui")]
    public class UiCollection : ICollectionFixture<UiScene>
    {
    }
}
