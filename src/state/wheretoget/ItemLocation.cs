using system.localization;
using ui.q.lego.@alias;
using ui.x;
using ui.x.iface;
using ui.x.support;
using UnityEngine.Events;

namespace state.wheretoget
{
    /// <summary>
    /// A place where an item can be got, shown as a row of the where-to-get window: what the place
    /// is, and a button that takes the player there.
    /// </summary>
    public abstract class ItemLocation
    {
        public abstract IObj Content();

        protected static IObj Row(string icon, L text, L button, UnityAction go)
        {
            return Area.Light(U.Parent, 84)[
                X.HDiv(U.Parent, U.Parent, 0, 0, 0, 0, 12)[
                    X.Img(icon),
                    Txt.AccentMultiline(text, U.Parent, U.Parent),
                    go == null ? null : Btn.AlwaysGreen(button, go, 140)
                ]
            ];
        }
    }
}
