using system.localization;
using ui.q.lego.@alias;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.support;

namespace ui.layout.windows.ahoy
{
    /// <summary>
    /// The good-news window: a pane with a tape that names the news (TapeValue) over its content,
    /// and the title on a ribbon above.
    /// </summary>
    public abstract class Ahoy : Popup
    {
        protected Ahoy() : base(false, false)
        {
        }

        protected abstract IObj AhoyContent();

        protected abstract L Title();

        protected abstract IObj TapeValue();

        protected override IObj MakeContent()
        {
            return X.Div(520)[
                X.ImgSliced("ui.wnd.reward.pane", U.Parent, U.Content, 12, 12, 118, 14)[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 12)[
                        X.Img("ui.wnd.reward.tape")[TapeValue()],
                        AhoyContent()
                    ]
                ],
                X.DivFixed(0, 0, Anchor.MiddleTop, 0, 60, 0, 0, 0, 0, 4)[
                    Txt.AhoyVictory(Title())
                ]
            ];
        }
    }
}
