/*
 * Holds a mailbox letter about a killed raid boss. _canFarm is true only when data.status is
 * "rewardAvailable". That flag drives the sort group, the marker, the exclamation icon and the
 * label of the first button. Because the field is readonly, the letter keeps its state until Mail
 * replaces it with a newer copy under the same Id.
 */
using api.R;
using system.localization;
using ui;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils;
using utils.SimpleJSON;

namespace state.mail {
    public class RaidBossKilled : Letter {
        readonly int _bossId;
        readonly int _bossRoomId;
        readonly bool _canFarm;

        public RaidBossKilled(JSONNode config) : base(config) {
            _bossId = config["data"]["bossId"].AsInt;
            _bossRoomId = config["data"]["bossRoomId"].AsInt;
            _canFarm = config["data"]["status"].Value == "rewardAvailable";
            Ts = config["ts"].AsInt;
        }

        /// <summary>
        /// When a reward is available, the mailboxFarm request is sent in the background without
        /// waiting. The results query is then always sent, and its response opens the raid rewards
        /// window.
        /// </summary>
        void View() {
            if (_canFarm) {
                Rpc.BgQuery("mailboxFarm", new JSONObject {
                    {"id", Id}
                });
            }

            Rpc.SpinnerQuery("raidBossResults",
                new JSONObject {
                    {"bossRoomId", _bossRoomId}
                }, MWindow.AhoyRaidRewards
            );
        }

        void Delete() {
            Rpc.SpinnerQuery("mailboxRemove", new JSONObject {
                {"ids", new JSONArray {Id}}
            });
        }

        /// <summary>
        /// Farmable letters get 1 and sort ahead of everything with 2, including clan requests and
        /// expired-boss letters. Non-farmable ones fall back into group 2.
        /// </summary>
        public override int SortOrder() {
            return _canFarm ? 1 : 2;
        }

        public override bool Marker() {
            return _canFarm;
        }

        public override IObj Draw() {
            return Area.Light()[
                _canFarm
                    ? X.ImgFixed("ui.marker.exclaim", anchor: Anchor.RightTop, x: 10)
                    : null,
                X.VDiv(U.Parent, U.Content, spacing: 8)[
                    X.HDiv(U.Parent, spacing: 8)[
                        Txt.Accent(L.Item.Raidboss.Name(_bossId)),
                        WinBlock.FillSpacer(),
                        Txt.Accent(global::utils.DateUtils.FormatTsSimple(Ts))
                    ],
                    Txt.NormalMultiline(L.Wnd.Mail.Raid.Killed, U.Parent, U.Default),
                    X.HDiv(spacing: 12)[
                        Btn.AlwaysGreen(_canFarm ? L.Btn.Mail.Raid.Farm : L.Btn.Mail.Raid.View, View, U.Of(200)),
                        Btn.AlwaysGreen(L.Btn.Mail.Delete, Delete, U.Of(200))
                    ]
                ]
            ];
        }
    }
}
