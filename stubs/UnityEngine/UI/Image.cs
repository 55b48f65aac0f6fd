// Stand-in for the Unity engine's UnityEngine.UI Image and IClippable: an image keeps its sprite,
// colour, fill and clip rectangle; nothing is drawn.
namespace UnityEngine.UI
{
    public interface IClippable
    {
        void SetClipRect(Rect clipRect, bool validRect);
    }

    public class Image : Component, IClippable
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount = 1f;

        public Rect clipRect { get; private set; }
        public bool clipped { get; private set; }

        public void SetClipRect(Rect rect, bool validRect)
        {
            clipRect = rect;
            clipped = validRect;
        }
    }
}
