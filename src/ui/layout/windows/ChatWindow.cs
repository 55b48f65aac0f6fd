using System.Linq;
using state;
using state.chat;
using state.chat.message;
using system.localization;
using system.storage;
using ui.layout.windows.basic;
using ui.q.lego.@alias;
using ui.q.types;
using ui.rpc;
using ui.x;
using ui.x.iface;
using ui.x.prop;
using ui.x.support;

namespace ui.layout.windows
{
    /// <summary>
    /// The chat: a tab for each channel (world, the player's language, the clan), newest message
    /// first, and a field to write in. A message sent waits until the server echoes it back; one
    /// that does not reach the server is marked failed. Showing a channel clears its new mark.
    /// </summary>
    public class ChatWindow : TabbedWindow
    {
        private static readonly string[] Channels = {"global", "local", "clan"};

        public ChatWindow() : base(true)
        {
            GameState.ClanState.Load();
        }

        protected override double TabWidth()
        {
            return 160;
        }

        protected override int Width()
        {
            return 704;
        }

        protected override int Height()
        {
            return 1040;
        }

        protected override L Title()
        {
            return L.Wnd.Title.Chat;
        }

        protected override void MakeTabs()
        {
            AddTab(L.Tab.Chat.World, () => Channel("global"), GameState.ChatState["global"].New);
            AddTab(L.Tab.Chat.Local, () => Channel("local"), GameState.ChatState["local"].New);
            AddTab(L.Tab.Chat.Clan, () => X.Div(U.Parent, U.Parent)[
                X.Div(GameState.ClanState.InClan.Not(), U.Parent, U.Parent)[Txt.Accent(L.Wnd.Chat.Noclan)],
                X.Div(GameState.ClanState.InClan, U.Parent, U.Parent)[Channel("clan")]
            ], GameState.ChatState["clan"].New);
        }

        protected override void SelectTab(int index)
        {
            GameState.ChatState[Channels[index]].New.Set(false);
        }

        private static IObj Channel(string name)
        {
            var channel = GameState.ChatState[name];
            var text = new AVar<string>("");
            return X.VDiv(U.Parent, U.Parent, 12, 12, 12, 12, 12)[
                X.HDiv(U.Parent, 72, 0, 0, 0, 0, 12)[
                    Area.Dark(U.Parent, 72)[X.Input(text, U.Parent, U.Parent)],
                    Btn.AlwaysGreen(L.Btn.Chat.Send, () => Send(name, channel, text), 160)
                ],
                X.ScrollBox(U.Parent, U.Parent, Anchor.MiddleTop)[
                    X.VDiv(U.Parent, U.Content, 0, 0, 0, 0, 12)[
                        channel.Messages.Map(m => Enumerable.Reverse(m).ToList()).Repeat(m => m.Draw())
                    ]
                ]
            ];
        }

        /// <summary>
        /// The local channel goes to the server under the player's language.
        /// </summary>
        private static void Send(string name, ChatChannel channel, AVar<string> text)
        {
            var msg = text.Get().Trim();
            if (msg == "")
            {
                return;
            }

            text.Set("");
            var message = new PlainOutboxMessage(msg, channel.ClanChat);
            channel.AddOutbox(message);
            Rpc.ChatSend(name == "local" ? LocalStorage.Language.Get() : name, message, () =>
            {
                message.SetFailed();
                channel.Messages.Set(channel.Messages.Get().ToList());
            });
        }
    }
}
