using state;
using system.localization;
using ui.layout.windows.basic;
using ui.q.types;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows
{
    /// <summary>
    /// The mail box: each letter drawn by itself, newest first after the ones that wait for the
    /// player; the list follows the letters as they come and go.
    /// </summary>
    public class MailWindow : UntabbedWindow
    {
        protected override int Width()
        {
            return 704;
        }

        protected override int Height()
        {
            return 880;
        }

        protected override L Title()
        {
            return L.Tab.Mail;
        }

        protected override IObj WindowContent()
        {
            return X.Div(U.Parent, U.Parent, 12, 12, 12, 12)[
                X.Div(Gs.Mail.Letters.Map(l => l.Count == 0), U.Parent, U.Parent)[Txt.Accent(L.Wnd.Mail.Empty)],
                X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                    X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 12)[Gs.Mail.Letters.Repeat(l => l.Draw())]
                ]
            ];
        }
    }
}
