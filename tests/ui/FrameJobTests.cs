/*
 * Drives the UI scene frame by frame and checks the engine objects it makes. One test lays out a
 * column of image, text and button, checks their depth order, taps them, and redraws the column
 * after its text variable changes; the other starts a coin effect twice and then stops it.
 * UiScene.Add queues a tree, and UiScene.Frame builds or updates its objects, so a value set
 * between frames shows only after the next Frame. Each test destroys what it added, because every
 * test in the "ui" collection shares one static scene.
 */
using System;
using System.Linq;
using system.localization;
using TMPro;
using ui;
using ui.experimental;
using ui.scene;
using ui.q.types;
using ui.x;
using ui.x.pool;
using ui.x.prop;
using UnityEngine;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// The "ui" collection keeps xUnit from running these tests in parallel with the other UI test
    /// classes that use the same scene.
    /// </summary>
    [Collection("ui")]
    public class FrameJobTests
    {
        [Fact]
        public void OneFrameBuildsTheTreeTapsReachHandlersAndChangesShowNextFrame()
        {
            var label = new AVar<L>(L.Fixed("Hi"));
            int taps = 0;
            var img = X.Img("ui.test.icon", 100, 40, zIndex: 3);
            var txt = Txt.Accent(label);
            var btn = X.Btn("ui.test.btn", () => taps++, 80, 30);
            var column = X.VDiv(300, null, 10, 10, 10, 10, 5, Anchor.MiddleTop)[img, txt, btn];
            UiScene.Add(column);

            UiScene.Frame();

            // Accent is 28 units: "Hi" measures 2 x 14 by 28 x 1.2. The column is 10 + 40 + 5 +
            // 33.6 + 5 + 30 + 10 = 133.6 high and centred, so its children start at y -56.8 (y down):
            // image centre -36.8, text 5, button 41.8. The engine's y points up.
            var imgRt = UiScene.Rt(img);
            Assert.Equal(new Vector2(100, 40), imgRt.sizeDelta);
            Assert.Equal(36.8f, imgRt.localPosition.y, 3);
            Assert.Equal(0f, imgRt.localPosition.x, 3);
            Assert.Equal("ui.test.icon", imgRt.gameObject.name);
            var txtRt = UiScene.Rt(txt);
            Assert.Equal(28f, txtRt.sizeDelta.x, 3);
            Assert.Equal(33.6f, txtRt.sizeDelta.y, 3);
            Assert.Equal(-5f, txtRt.localPosition.y, 3);
            Assert.Equal("Hi", txtRt.GetComponent<TextMeshProUGUI>().text);
            var btnRt = UiScene.Rt(btn);
            Assert.Equal(-41.8f, btnRt.localPosition.y, 3);
            // Depth 3 draws the image after the text and button of depth 1.
            Assert.True(imgRt.GetSiblingIndex() > txtRt.GetSiblingIndex());
            Assert.True(imgRt.GetSiblingIndex() > btnRt.GetSiblingIndex());

            // Tap takes y downwards, like the layout comment: x 30 lies inside the 80-wide button
            // (-40..40) and y 41.8 is its centre, so the handler runs once. y 80 lies below the
            // column's bottom edge at 66.8, so nothing is hit.
            UiScene.Tap(30, 41.8);
            Assert.Equal(1, taps);
            UiScene.Tap(0, 80);
            Assert.Equal(1, taps);

            // The text keeps "Hi" until the next Frame; after it, "Bye" measures 3 x 14 = 42 wide.
            label.Set(L.Fixed("Bye"));
            Assert.Equal("Hi", txtRt.GetComponent<TextMeshProUGUI>().text);
            UiScene.Frame();
            Assert.Equal("Bye", txtRt.GetComponent<TextMeshProUGUI>().text);
            Assert.Equal(42f, txtRt.sizeDelta.x, 3);

            // Tick handlers run first in a frame, so what they set shows in the same frame.
            Action tick = () => label.Set(L.Fixed("Tick"));
            Ticker.OnTick += tick;
            UiScene.Frame();
            // The handler is removed right after its frame, so later frames do not set the label
            // again.
            Ticker.OnTick -= tick;
            Assert.Equal("Tick", txtRt.GetComponent<TextMeshProUGUI>().text);

            column.Destroy();
        }

        [Fact]
        public void TheCoinEffectStopsMovingOnceStoppedThoughStartedTwice()
        {
            var boom = new CoinBoom();
            boom.Start(1);
            boom.Start(1);
            UiScene.Frame();
            boom.Stop();
            var root = UiRoot.GetRootRt();
            var coins = Enumerable.Range(0, root.childCount).Select(root.GetChild)
                .Where(c => c.gameObject.activeSelf && c.gameObject.name.StartsWith("ani.bullet")).ToList();
            // Positions are recorded after the stop, and thirty more frames must leave every
            // coin's y unchanged.
            var ys = coins.Select(c => c.localPosition.y).ToList();
            for (int i = 0; i < 30; i++)
                UiScene.Frame();
            Assert.Equal(ys, coins.Select(c => c.localPosition.y));
            // Coins are removed through the node of their SButton, then one Frame lets the scene
            // drop their objects.
            foreach (var coin in coins)
                coin.GetComponent<SButton>().Node.Destroy();
            UiScene.Frame();
        }
    }
}
