/*
 * Shows a user given as JSON along with the clan request it came from. The content reads the name,
 * level, might and clanName fields, and the accept button closes the popup and passes the stored
 * request to Rpc.ClanAccept.
 */
using state.mail;
using system.localization;
using ui.layout.windows.basic;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.SimpleJSON;

namespace ui.layout.windows.clans
{
    /// <summary>
    /// A player who asks to join the clan: name, level, might and clan; accepting lets them in.
    /// </summary>
    public class UserInfoWindow : SimplePopupBase
    {
        private readonly JSONNode _user;
        /// <summary>
        /// The request is kept only to be handed to ClanAccept, and nothing here reads its fields.
        /// </summary>
        private readonly ClanRequest _request;

        public UserInfoWindow(JSONNode user, ClanRequest request) : base(true, false)
        {
            _user = user;
            _request = request;
        }

        protected override IObj ContentPane()
        {
            // An empty clan name is shown as the not-in-clan text instead of a blank value.
            var clan = _user["clanName"].Value;
            return X.VDiv(U.Parent, null, 12, 12, 12, 12, 12)[
                Area.Light()[
                    X.VDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                        X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[
                            Txt.Accent(L.Fixed(_user["name"].Value)),
                            WinBlock.FillSpacer(),
                            X.Img("ui.marker.star"),
                            Txt.Accent(_user["level"].AsInt)
                        ],
                        Row(L.Wnd.Rating.Score.Might, (L) _user["might"].AsInt),
                        Row(L.Wnd.Title.Clan0, clan == "" ? L.Wnd.Clan.Notinclan : L.Fixed(clan))
                    ]
                ],
                Btn.AlwaysGreen(L.Btn.Clan.Action.Accept, () =>
                {
                    // The popup is popped before the accept call, so it is no longer on the window
                    // stack when ClanAccept runs.
                    MWindow.Pop();
                    Rpc.ClanAccept(_request);
                })
            ];
        }

        private static IObj Row(L name, L value)
        {
            return X.HDiv(U.Parent, null, 0, 0, 0, 0, 8)[Txt.Normal(name), WinBlock.FillSpacer(), Txt.Accent(value)];
        }

        protected override L Title() => L.Wnd.Title.Info;

        protected override U Width() => 520;

        protected override U Height() => U.Content;
    }
}
