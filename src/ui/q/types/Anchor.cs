/*
 * Records which screen edges an element is pinned to as four flags, offered only as nine fixed
 * presets because the constructor is private.
 */
namespace ui.q.types
{
    public class Anchor
    {
        public readonly bool IsTop;
        public readonly bool IsBottom;
        public readonly bool IsLeft;
        public readonly bool IsRight;

        private Anchor(bool top, bool bottom, bool left, bool right)
        {
            IsTop = top;
            IsBottom = bottom;
            IsLeft = left;
            IsRight = right;
        }

        /// <summary>
        /// An axis with neither flag set means centred on that axis, so Middle has all four false;
        /// no preset sets both top and bottom or both left and right.
        /// </summary>
        public static Anchor LeftTop = new Anchor(true, false, true, false);
        public static Anchor LeftMiddle = new Anchor(false, false, true, false);
        public static Anchor LeftBottom = new Anchor(false, true, true, false);

        public static Anchor MiddleTop = new Anchor(true, false, false, false);
        public static Anchor Middle = new Anchor(false, false, false, false);
        public static Anchor MiddleBottom = new Anchor(false, true, false, false);

        public static Anchor RightTop = new Anchor(true, false, false, true);
        public static Anchor RightMiddle = new Anchor(false, false, false, true);
        public static Anchor RightBottom = new Anchor(false, true, false, true);
    }
}
