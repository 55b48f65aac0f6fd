using System.Collections.Generic;
using System.Linq;
using ui.x.prop;

namespace state.chat
{
    /// <summary>
    /// The chat channels: "global", "local" (the player's language) and "clan". Marker is on while
    /// any channel has a message the player has not seen.
    /// </summary>
    public class ChatState
    {
        private readonly Dictionary<string, ChatChannel> _channels = new Dictionary<string, ChatChannel>
        {
            {"global", new ChatChannel(false)},
            {"local", new ChatChannel(false)},
            {"clan", new ChatChannel(true)}
        };

        public readonly Prop<bool> Marker;

        public ChatState()
        {
            Marker = AList<bool>.Of(_channels.Values.Select(c => (Prop<bool>) c.New).ToList()).Map(n => n.Contains(true));
        }

        public ChatChannel this[string channel] => _channels[channel];

        public void OnConnect()
        {
            foreach (var channel in _channels.Values)
            {
                channel.FailWaiting();
            }
        }
    }
}
