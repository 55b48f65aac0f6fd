// Stand-in for the Unity engine's device and runtime: Time, Screen, SleepTimeout, Input,
// Application. The screen is a 1080 x 1920 phone; the host (or a test) feeds the pointer.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Seconds since the start, as of the current frame; PlayerLoop moves it on.</summary>
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static int sleepTimeout { get; set; }

        public static Rect safeArea => new Rect(0f, 0f, width, height);
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Input
    {
        private static readonly bool[] Buttons = new bool[3];

        /// <summary>Pointer position in screen pixels, from the bottom left corner.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return Buttons[button];
        }

        /// <summary>Not an engine member: the host or a test presses and releases a button.</summary>
        public static void SetMouseButton(int button, bool down)
        {
            Buttons[button] = down;
        }
    }

    public static class Application
    {
        public static string persistentDataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
    }
}
