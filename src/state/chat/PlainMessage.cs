using system.localization;
using ui.layout.windows.clans;
using ui.x;
using ui.x.iface;
using ui.x.support;
using utils;
using utils.SimpleJSON;

namespace state.chat
{
    /// <summary>
    /// A chat message: who wrote it (name, clan crest, leader crown), the text and when. Status is
    /// 0 while a sent message waits for the server, 1 when sending failed, 2 when it arrived.
    /// </summary>
    public class PlainMessage
    {
        public readonly string Id;
        public readonly string Username;
        public readonly long Crest;
        public readonly bool Crown;
        public string Message;
        public int Timestamp;
        public int Status;

        public PlainMessage(JSONNode config, bool clanChat)
        {
            Id = config["id"].Value;
            Username = config["name"].Value;
            Crest = CrestUtils.Parse(config["crest"]);
            Crown = config["leader"].AsBool;
            Message = config["msg"].Value;
            Timestamp = config["ts"].AsInt;
            Status = 2;
        }

        /// <summary>
        /// A message the player writes: it waits with a new id until the server echoes it.
        /// </summary>
        public PlainMessage(string msg, bool clanChat)
        {
            Id = IdGen.Next();
            Username = GameState.Name.Get();
            Crest = -1;
            Message = msg;
            Status = 0;
        }

        protected L FormatTimestamp()
        {
            return Timestamp == 0 ? L.Fixed("") : DateUtils.FormatTsSimple(Timestamp);
        }

        public virtual IObj Draw()
        {
            return X.VDiv(U.Parent, U.Content, 0, 56, 0, 0, 4)[
                X.HDiv(U.Parent, null, 0, 0, 0, 0, 4)[
                    Crest == -1 ? null : CrestUtils.Tiny(Crest),
                    Crown ? X.Img("clan.icon.leader") : null,
                    Txt.AccentLeftEllipsis(L.Fixed(Username)),
                    Txt.Accent(FormatTimestamp())
                ],
                X.ImgSliced("ui.area.bubble", U.Parent, U.Content, 24)[
                    Txt.NormalMultiline(L.Fixed(Message), U.Parent, U.Default)
                ]
            ];
        }
    }
}
