/*
 * Holds a mailbox letter about a raid boss that expired, reading the boss id from "data" and the
 * timestamp from "ts". The card shows the boss name, the time, a fixed text and a Delete button.
 * SortOrder 2 puts it after farmable letters, and Marker is always false, so it never lights the
 * mailbox marker.
 */
using api.R;
using system.localization;
using ui;
using ui.managers;
using ui.q.lego.@alias;
using ui.q.lego.windows;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils;
using utils.SimpleJSON;

namespace state.mail {
    public class RaidBossExpired : Letter {
        public readonly int BossId;

        public RaidBossExpired(JSONNode config) : base(config) {
            BossId = config["data"]["bossId"].AsInt;
            Ts = config["ts"].AsInt;
        }

        /// <summary>
        /// Sends a single-element "ids" array to mailboxRemove with no callback. The letter stays
        /// in Mail.Letters unless the server pushes an updated list.
        /// </summary>
        void Delete() {
            Rpc.SpinnerQuery("mailboxRemove", new JSONObject {
                {"ids", new JSONArray {Id}}
            });
        }

        public override int SortOrder() {
            return 2;
        }

        public override bool Marker() {
            return false;
        }

        public override IObj Draw() {
            return Area.Light()[
                X.VDiv(U.Parent, U.Content, spacing: 8)[
                    X.HDiv(U.Parent, spacing: 8)[
                        Txt.Accent(L.Item.Raidboss.Name(BossId)),
                        WinBlock.FillSpacer(),
                        Txt.Accent(global::utils.DateUtils.FormatTsSimple(Ts))
                    ],
                    Txt.NormalMultiline(L.Wnd.Mail.Raid.Expired, U.Parent, U.Default),
                    Btn.AlwaysGreen(L.Btn.Mail.Delete, Delete, U.Of(200))
                ]
            ];
        }
    }
}
