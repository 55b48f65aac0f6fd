/*
 * Holds a clan membership request letter parsed from server JSON, sent either by a user to a clan
 * or by a clan to a user, depending on whether "by" equals "user". The constructor reads the ids,
 * names, level and timestamps. Draw builds the card: a header, a message chosen by direction,
 * Accept and Decline buttons wired to Accept and Reject, and an expiry line. SortOrder 2 and a
 * constant true Marker mean that every pending request lights the mailbox marker in Mail.
 */
using api.R;
using system.localization;
using ui;
using ui.layout.windows.clans;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils.SimpleJSON;

namespace state.mail {
    public class ClanRequest : Letter {
        public readonly int RequestId;
        public readonly bool ByUser; // whe user wants to join clan, or backwards
        private readonly int _userId;
        private readonly long _clanCrest;
        private readonly string _userName;
        private readonly int _userLevel;
        private readonly string _clanName;
        private readonly int _expireTs;

        public ClanRequest(JSONNode config) : base(config) {
            RequestId = config["requestId"].AsInt;
            ByUser = config["by"].Value == "user";
            _userId = config["userId"].AsInt;
            if (!ByUser)
            {
                // The crest is read and drawn only for clan-originated requests. long.Parse throws
                // if the value is not a number, so those payloads must carry a numeric clanCrest.
                _clanCrest = long.Parse(config["clanCrest"].Value);
            }
            _clanName = config["clanName"].Value;
            _userName = config["userName"].Value;
            _userLevel = config["userLevel"].AsInt;
            // Ts is inherited from Letter, and Mail sorts letters newest-first by it within each
            // SortOrder group.
            Ts = config["ts"].AsInt;
            _expireTs = config["expireTs"].AsInt;
        }

        /// <summary>
        /// Accepting takes two routes. For a user-originated request it goes through
        /// RpcLock.UserInfo with the requester's user id. Otherwise it calls Rpc.ClanAccept with
        /// this letter.
        /// </summary>
        void Accept() {
            if (ByUser)
            {
                RpcLock.UserInfo(_userId, this);
            }
            else
            {
                Rpc.ClanAccept(this);
            }
        }

        void Reject() {
            Rpc.ClanReject(this);
        }

        public override int SortOrder() {
            return 2;
        }

        public override bool Marker() {
            return true;
        }

        public override IObj Draw() {
            return Area.Light()[
                X.ImgFixed("ui.marker.exclaim", anchor: Anchor.RightTop, x: 10),
                X.VDiv(U.Parent, U.Content, spacing: 8)[
                    X.HDiv(U.Parent, spacing: 8)[
                        ByUser ? null : CrestUtils.Tiny(_clanCrest),
                        Txt.Accent(L.Fixed(_userName)),
                        X.Img("ui.marker.star", scale: 1),
                        Txt.Accent(_userLevel),
                        WinBlock.FillSpacer(),
                        Txt.Accent(global::utils.DateUtils.FormatTsSimple(Ts))
                    ],
                    Txt.NormalMultiline(
                        ByUser ? L.Wnd.Clan.Request.To.Clan : L.Wnd.Clan.Request.To.User(_clanName), U.Parent, U.Default
                    ),
                    X.HDiv(spacing: 12)[
                        Btn.AlwaysGreen(L.Btn.Clan.Request.Accept, Accept, U.Of(200)),
                        Btn.AlwaysGreen(L.Btn.Clan.Request.Decline, Reject, U.Of(200))
                    ],
                    X.HDiv(U.Parent, spacing: 8, anchor: Anchor.RightMiddle)[
                        Txt.Normal(L.Wnd.Clan.Request.Expires),
                        Txt.Normal(global::utils.DateUtils.FormatTsSimple(_expireTs))
                    ]
                ]
            ];
        }
    }
}
