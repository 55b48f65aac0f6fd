/*
 * Routes server push messages to game state and refreshes cached state after each login.
 * DispatchMessage first offers a message to Gs.HandleWsMessage and falls back to its own chat and
 * clan cases only when that returns false; other methods are dropped. OnConnected runs after the
 * ~auth reply. It marks every holder registered through DirtyOnReconnect and the clan state dirty,
 * then tells chat state about the connect.
 */
using System.Collections.Generic;
using state;
using state.utils;
using system.storage;
using utils.SimpleJSON;

namespace system.ws
{
    public static class WsDispatcher
    {
        public static void DispatchMessage(string method, JSONNode data)
        {
            if (method.StartsWith("~"))
            {
                // сервисные сообщения игнорить этот роутер
                return;
            }

            UnityEngine.Debug.Log("ws message " + method + " / " + data.ToString());
            if (Gs.HandleWsMessage(method, data))
            {
                return;
            }

            switch (method)
            {
                case "chat.msg":
                {
                    var channel = data["channel"].Value;
                    // Non-global channels go to local chat only when they match the user's
                    // language. With language "en", channel "en" gives false == false and is
                    // accepted; channel "ru" gives true == false and is logged instead.
                    if (channel == "global")
                    {
                        GameState.ChatState["global"].HandleInboxMessage(data, false);
                    }
                    else if ((channel == "ru") == (LocalStorage.Language.Get() == "ru"))
                    {
                        GameState.ChatState["local"].HandleInboxMessage(data, false);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("Unknown channel " + channel);
                    }
                }
                    break;
                
                case "ally.joined":
                    GameState.ClanState.HandleJoined(data["data"]);
                    break;
                
                case "ally.changed":
                    GameState.ClanState.UpdateFromJson(data["data"]);
                    break;
                
                case "ally.memberLeft":
                    GameState.ClanState.HandleLeave();
                    break;
                
                case "ally.msg":
                    GameState.ChatState["clan"].HandleInboxMessage(data, true);
                    break;
                
                default:
                    break;
            }
        }

        public static void OnConnected()
        {
            ClearCache();
        }

        public static void ClearCache()
        {
            foreach (var state in _toInvalidate)
            {
                state.SetDirty();
            }

            GameState.ClanState.SetDirty();
            GameState.ChatState.OnConnect();
        }

        public static void DirtyOnReconnect(IDirtyHolder state)
        {
            _toInvalidate.Add(state);
        }

        /// <summary>
        /// Nothing here removes holders or checks for duplicates, so a holder added twice is marked
        /// dirty twice.
        /// </summary>
        private static List<IDirtyHolder> _toInvalidate = new List<IDirtyHolder>();
    }
}
