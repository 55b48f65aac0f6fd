/*
 * Maps tag strings to on-screen buttons so the tutorial runner can check for and find its targets.
 */
using System.Collections.Generic;
using ui.x.iface;

namespace tutor.tag
{
    public static class TagStorage
    {
        private static readonly Dictionary<string, IBtn> Buttons = new Dictionary<string, IBtn>();
        public static IBtn Tag(this IBtn button, string tag)
        {
            if (tag != null)
            {
                button.SetTag(tag);
            }

            return button;
        }

        public static void Create(IBtn button, string tag)
        {
            // A second button with the same tag replaces the first.
            Buttons[tag] = button;
        }

        public static void Destroy(string tag)
        {
            Buttons.Remove(tag);
        }

        public static IBtn Find(string tag)
        {
            // Throws KeyNotFoundException for an unknown tag, so callers check HasTag first.
            return Buttons[tag];
        }

        public static bool HasTag(string tag)
        {
            return Buttons.ContainsKey(tag);
        }
    }
}
