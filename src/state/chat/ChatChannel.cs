using System.Collections.Generic;
using System.Linq;
using state.chat.message;
using ui.x.prop;
using utils.SimpleJSON;

namespace state.chat
{
    /// <summary>
    /// One chat channel: its messages, oldest first. New marks a message that came in since the
    /// player last looked.
    /// </summary>
    public class ChatChannel
    {
        public readonly bool ClanChat;
        public readonly AVar<List<PlainMessage>> Messages = new AVar<List<PlainMessage>>(new List<PlainMessage>());
        public readonly AVar<bool> New = new AVar<bool>(false);

        public ChatChannel(bool clanChat)
        {
            ClanChat = clanChat;
        }

        /// <summary>
        /// A pushed message. The echo of one the player sent replaces the waiting copy.
        /// </summary>
        public void HandleInboxMessage(JSONNode data, bool clanChat)
        {
            var list = Messages.Get().ToList();
            var waiting = list.OfType<PlainOutboxMessage>().FirstOrDefault(m => m.Id == data["id"].Value);
            if (waiting != null)
            {
                waiting.Update(data["msg"].Value, data["ts"].AsInt, 2);
            }
            else
            {
                list.Add(new PlainMessage(data, clanChat));
                New.Set(true);
            }

            Messages.Set(list);
        }

        public void AddOutbox(PlainOutboxMessage message)
        {
            Messages.Set(Messages.Get().Concat(new[] {message}).ToList());
        }

        /// <summary>
        /// Messages still waiting when the link went down are lost: they are marked failed.
        /// </summary>
        public void FailWaiting()
        {
            foreach (var message in Messages.Get().OfType<PlainOutboxMessage>().Where(m => m.Status == 0))
            {
                message.SetFailed();
            }

            Messages.Set(Messages.Get().ToList());
        }
    }
}
