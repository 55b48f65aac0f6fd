/*
 * Builds a chat message's view: a header row with optional crest, optional leader crown, username
 * and timestamp, above a sliced bubble holding the text and a status icon that Update and
 * SetFailed change.
 */
using utils.SimpleJSON;
using system.localization;
using ui.x;
using ui.x.iface;
using static ui.x.support.U;
using static ui.x.X;
using static ui.layout.windows.clans.CrestUtils;

namespace state.chat.message {
    public class PlainOutboxMessage : PlainMessage {
        public PlainOutboxMessage(JSONNode config, bool clanChat) : base(config, clanChat) {
        }
        
        public PlainOutboxMessage(string msg, bool clanChat) : base(msg, clanChat) {
        }

        /// <summary>
        /// Replaces text, timestamp and status in one call, so the next Draw shows all three new
        /// values.
        /// </summary>
        public void Update(string body, int ts, int status) {
            Message = body;
            Timestamp = ts;
            Status = status;
        }
        
        /// <summary>
        /// Status 1 matches neither 0 nor 2 in Draw, so it shows the error icon.
        /// </summary>
        public void SetFailed() {
            Status = 1;
        }

        public override IObj Draw() {
            // Crest -1 or a false Crown passes null for that image. Status 2 gives no icon, 0 the
            // wait icon, and any other value the error icon.
            return VDiv(Parent, Content, 56f, 0.0f, 0.0f, 0.0f, 4f)[
                HDiv(Parent, null, 0f, 0f, 0f, 0f, 4f)[
                    Crest == -1 ? null : Tiny(Crest),
                    Crown ? X.Img("clan.icon.leader") : null,
                    Txt.AccentLeftEllipsis(L.Fixed(Username)),
                    Txt.Accent(FormatTimestamp())
                ],
                ImgSliced("ui.area.bubble_r", Parent, Content, 24f)[
                    HDiv(Parent, null, 0f, 12f)[
                        Txt.NormalMultiline(L.Fixed(Message), Parent, Default),
                        Status == 2 ? null : X.Img(Status == 0 ? "ui.chat.msg.wait" : "ui.chat.msg.error")
                    ]
                ]
            ];
        }
    }
}
