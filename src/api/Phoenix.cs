using System;
using state;
using system.net;
using system.storage;
using utils.SimpleJSON;

namespace api
{
    /// <summary>
    /// The game server's request/reply calls. A call posts the method's parameters with the user's
    /// id to Server + "/rpc/" + method. A reply that carries a "state" part (the changed items and
    /// objects, in the form of the state snapshot) is applied to GameState before the handler runs.
    /// </summary>
    public static class Phoenix
    {
        /// <summary>
        /// The server's address, from the GAME_SERVER setting.
        /// </summary>
        public static readonly string Server = Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5080";

        /// <summary>
        /// onError gets the transport's message; a reply that is no JSON counts as an error too. No
        /// flag is defined yet, so flags is always 0.
        /// </summary>
        public static void AddAuthQuery(JSONNode @params, string method, Func<JSONNode, JSONNode> parse,
            Action<JSONNode> onOk, Action<string> onError, int flags)
        {
            var body = new JSONObject {{"userId", LocalStorage.UserId}, {"params", @params}};
            Http.Post(Server + "/rpc/" + method, body.ToString(), text =>
            {
                JSONNode reply;
                try
                {
                    reply = JSON.Parse(text);
                }
                catch (FormatException e)
                {
                    onError(e.Message);
                    return;
                }

                if (reply["state"] != null)
                {
                    GameState.UpdateState(reply["state"]);
                }

                onOk(parse(reply));
            }, onError);
        }
    }
}
