// Stand-in for the Unity engine's UnityEngine.UI Image and IClippable: an image keeps its sprite,
// colour and fill; nothing is drawn, so a clip rectangle changes nothing.
namespace UnityEngine.UI
{
    public interface IClippable
    {
        void SetClipRect(Rect clipRect, bool validRect);
    }

    public class Image : Component, IClippable
    {
        public enum Type { Simple, Sliced, Tiled, Filled }

        public enum FillMethod { Horizontal, Radial360 }

        public Sprite sprite;
        public Color color = Color.white;
        public Type type;
        public FillMethod fillMethod;
        public int fillOrigin;
        public float fillAmount = 1f;

        public void SetClipRect(Rect rect, bool validRect)
        {
        }
    }
}
