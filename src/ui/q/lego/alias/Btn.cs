using system.localization;
using ui.x;
using ui.x.iface;
using ui.x.support;
using UnityEngine.Events;

namespace ui.q.lego.@alias
{
    /// <summary>
    /// The standard buttons: a sliced plate with its label, 200 wide unless a width is given, that
    /// shrinks while pressed.
    /// </summary>
    public static class Btn
    {
        public static IBtn AlwaysGreen(L text, UnityAction handler, U width = null)
        {
            return Labelled("splash.btn.green", handler, width, Txt.BtnGreen(text));
        }

        public static IBtn AlwaysBlue(L text, UnityAction handler, U width = null)
        {
            return Labelled("ui.btn.blue", handler, width, Txt.BtnBlue(text));
        }

        private static IBtn Labelled(string key, UnityAction handler, U width, IObj label)
        {
            var btn = X.BtnSliced(key, handler, width ?? 200, null, 0, 0, 0, 4, r: true);
            btn.Add(label);
            return btn;
        }
    }
}
