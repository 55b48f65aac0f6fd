using state.assetkey;
using state.items;
using system.localization;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;
using UnityEngine.Events;

namespace ui.q.lego.@alias
{
    /// <summary>
    /// The standard buttons: a sliced plate with its label, 200 wide unless a width is given, that
    /// shrinks while pressed. The forms that take a condition are green while it holds and dark
    /// otherwise.
    /// </summary>
    public static class Btn
    {
        /// <summary>
        /// How WithInfo shows: Negative is the lit plate whose tap acts, Neutral the dark one
        /// whose tap tells why not.
        /// </summary>
        public enum ButtonState
        {
            Negative,
            Neutral
        }

        public static IBtn AlwaysGreen(L text, UnityAction handler, U width = null)
        {
            return Labelled("splash.btn.green", handler, width, Txt.BtnGreen(text));
        }

        public static IBtn AlwaysBlue(L text, UnityAction handler, U width = null)
        {
            return Labelled("ui.btn.blue", handler, width, Txt.BtnBlue(text));
        }

        /// <summary>
        /// A blue button whose label follows text, dark while enabled is false.
        /// </summary>
        public static IObj Blue(Prop<L> text, Prop<bool> enabled, UnityAction handler, U width)
        {
            return X.Div()[
                Labelled("ui.btn.blue", enabled, handler, width, Txt.BtnBlue(text)),
                X.ImgSliced("ui.btn.dark", enabled.Not(), width, null, 0, 0, 0, 4)[Txt.BtnDisabled(text)]
            ];
        }

        public static IObj GreenOld(L text, Prop<bool> enabled, UnityAction handler, U width)
        {
            return X.Div()[
                Labelled("splash.btn.green", enabled, handler, width, Txt.BtnGreen(text)),
                X.ImgSliced("ui.btn.dark", enabled.Not(), width, null, 0, 0, 0, 4)[Txt.BtnDisabled(text)]
            ];
        }

        /// <summary>
        /// Shows the price beside the label. While enabled is false the button is dark and its tap
        /// runs onDisabled, if given.
        /// </summary>
        public static IObj GreenWithCost(L text, Prop<bool> enabled, UnityAction handler, UnityAction onDisabled, Item cost, int amount, U width)
        {
            return X.Div()[
                Labelled("splash.btn.green", enabled, handler, width, Priced(Txt.BtnGreen(text), cost, amount)),
                Labelled("ui.btn.dark", enabled.Not(), onDisabled, width, Priced(Txt.BtnDisabled(text), cost, amount))
            ];
        }

        /// <summary>
        /// The lit button acts; the dark one carries an info mark and its tap runs info.
        /// </summary>
        public static IObj WithInfo(L text, Prop<ButtonState> state, UnityAction handler, UnityAction info, U width)
        {
            var dark = Labelled("ui.btn.dark", state.Map(s => s == ButtonState.Neutral), info, width, Txt.BtnDisabled(text));
            dark.Add(X.ImgFixed("ui.marker.info", anchor: Anchor.RightTop, x: -10, y: -10));
            return X.Div()[
                Labelled("splash.btn.green", state.Map(s => s == ButtonState.Negative), handler, width, Txt.BtnGreen(text)),
                dark
            ];
        }

        /// <summary>
        /// The buy button of a real-money pack, labelled with its price.
        /// </summary>
        public static IBtn BillingBtn(string price, UnityAction handler, U width)
        {
            return Labelled("splash.btn.green", handler, width, Txt.BtnGreen(L.Fixed(price)));
        }

        private static IObj Priced(IObj label, Item cost, int amount)
        {
            return X.HDiv(null, null, 0, 0, 0, 0, 6)[label, X.Img(cost.AssetKey(AssetSize.Tiny)), Txt.BtnGreen(amount)];
        }

        private static IBtn Labelled(string key, UnityAction handler, U width, IObj label)
        {
            var btn = X.BtnSliced(key, handler, width ?? U.Of(200), null, 0, 0, 0, 4, r: true);
            btn.Add(label);
            return btn;
        }

        private static IBtn Labelled(string key, Prop<bool> show, UnityAction handler, U width, IObj label)
        {
            var btn = X.BtnSliced(key, show, handler, width ?? U.Of(200), null, 0, 0, 0, 4, r: true);
            btn.Add(label);
            return btn;
        }
    }
}
