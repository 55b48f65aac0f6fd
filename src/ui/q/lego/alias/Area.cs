using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.q.lego.@alias
{
    /// <summary>
    /// Panels that group the rows of a window: a light or a dark plate with a padding of 12. A
    /// size left out is the parent's width and the content's height.
    /// </summary>
    public static class Area
    {
        public static IObj Light(U w = null, U h = null)
        {
            return X.ImgSliced("ui.area.light", w ?? U.Parent, h ?? U.Content, 12, 12, 12, 12);
        }

        public static IObj Light(Prop<bool> show, U w, U h)
        {
            return X.ImgSliced("ui.area.light", show, w ?? U.Parent, h ?? U.Content, 12, 12, 12, 12);
        }

        public static IObj Dark(U w = null, U h = null)
        {
            return X.ImgSliced("ui.area.dark", w ?? U.Parent, h ?? U.Content, 12, 12, 12, 12);
        }
    }
}
