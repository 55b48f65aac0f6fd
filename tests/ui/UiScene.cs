using ui.scene;
using ui.x.core;
using ui.x.iface;
using UnityEngine;
using Xunit;

namespace Game.Tests.ui
{
    /// <summary>
    /// One scene for all interface tests, as the host makes it: the Global object, then frames. The
    /// screen is the stand-in's default, 1080 by 1920 pixels, so one interface unit is one pixel.
    /// </summary>
    public class UiScene
    {
        public UiScene()
        {
            new GameObject("Global").AddComponent<Global>();
            Frame();
        }

        public static void Frame()
        {
            PlayerLoop.Frame(1f / 60);
        }

        public static RectTransform Rt(IObj node)
        {
            return ((XObj)node).GetGo().GetComponent<RectTransform>();
        }

        /// <summary>A tap at a point in interface units from the screen centre, y down.</summary>
        public static void Tap(double x, double y)
        {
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
