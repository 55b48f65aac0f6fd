/*
 * Fetches the push-socket settings for the stored user over plain HTTP and parses them into a
 * PushdResponse. Request errors and a FormatException while parsing both reach onError as a
 * message. onResponse runs only when the reply parsed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using api;
using system.net;
using system.storage;
using utils.SimpleJSON;

namespace system.ws
{
    /// <summary>
    /// Requests outside the RPC: Pushd asks the server where the push sockets are and how to sign
    /// in to them.
    /// </summary>
    public static class R
    {
        public static void Pushd(Action<PushdResponse> onResponse, Action<string> onError)
        {
            Http.Get(Phoenix.Server + "/pushd?userId=" + LocalStorage.UserId, text =>
            {
                PushdResponse response;
                // Parsing stays inside the try so that a FormatException goes to onError instead
                // of escaping from the HTTP callback.
                try
                {
                    response = new PushdResponse(JSON.Parse(text));
                }
                catch (FormatException e)
                {
                    onError(e.Message);
                    return;
                }

                onResponse(response);
            }, onError);
        }

        public class PushdResponse
        {
            public readonly List<string> Servers;
            public readonly string Sign;
            public readonly string AppId;
            public readonly string Network;

            public PushdResponse(JSONNode config)
            {
                // Servers keeps the order of the reply and holds each entry's text value.
                Servers = config["servers"].AsArray.Children.Select(s => s.Value).ToList();
                Sign = config["sign"].Value;
                AppId = config["appId"].Value;
                Network = config["network"].Value;
            }
        }
    }
}
