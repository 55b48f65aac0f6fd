/*
 * Wraps calls to named server methods made through Phoenix.AddAuthQuery, each with a JSON
 * parameter object. CallRpc shows the overlay spinner, hides it on any reply or transport error,
 * turns error replies into windows and otherwise passes the whole reply to its handler; BgQuery
 * and ChatSend skip the spinner and that handling. The named helpers build parameters for clan,
 * chat and leaderboard calls and act on the reply.
 */
using System;
using System.Linq;
using api;
using JetBrains.Annotations;
using state;
using state.chat.message;
using state.mail;
using system.localization;
using ui.managers;
using utils.lang;
using utils.SimpleJSON;

namespace ui.rpc
{
    public class Rpc
    {
        private static void CallRpc(string method, JSONNode @params, System.Action<JSONNode> handler)
        {
            MOverlay.Spinner();
            Phoenix.AddAuthQuery(
                @params ?? new JSONObject(),
                method,
                node => node,
                data =>
                {
                    MOverlay.Unspinner();

                    if (data["errorKey"] != null)
                    {
                        // errorLevel packs two codes: low byte 1 closes all windows, next byte 1
                        // returns to the map stage. For 257 (0x101) both happen, for 256 only the
                        // map switch; the error notice is shown in every case and the handler is
                        // skipped.
                        var flags = data["errorLevel"].AsInt;
                        var fatal = (flags & 0xFF) == 1;
                        if (fatal)
                        {
                            MWindow.PopAll();
                        }

                        var tab = (flags >> 8) & 0xFF;
                        if (tab == 1)
                        {
                            MMain.StageMap();
                        }

                        MWindow.Notify(L.Wnd.Title.Error, L.OfKey(data["errorKey"]));
                        return;
                    }

                    // The handler gets the full reply; SpinnerQuery and FarmDailyHelp read its
                    // data field, while GetTopUser and GetTopClans hand the whole reply to their
                    // caller.
                    handler(data);
                },
                error =>
                {
                    MOverlay.Unspinner();
                    MWindow.RpcError(error);
                },
                0);
        }

        /// <summary>
        /// Either branch passes only the reply's data field to handler, and a null handler is
        /// allowed.
        /// </summary>
        public static void Query(string method, Action<JSONNode> handler, bool spinner, JSONNode @params = null)
        {
            if (spinner)
            {
                SpinnerQuery(method, @params, handler);
            }
            else
            {
                BgQuery(method, @params, handler);
            }
        }

        public static void SpinnerQuery(string method, [CanBeNull] JSONNode @params, [CanBeNull] Action<JSONNode> handler = null)
        {
            CallRpc(method, @params, n => handler?.Invoke(n["data"]));
        }

        public static void BgQuery(string method, [CanBeNull] JSONNode @params, [CanBeNull] Action<JSONNode> handler = null)
        {
            // Nothing here checks errorKey, so an error reply still reaches handler with whatever
            // its data field holds, and transport errors are ignored.
            Phoenix.AddAuthQuery(
                @params ?? new JSONObject(),
                method,
                node => node,
                n => handler?.Invoke(n["data"]),
                error => { },
                0);
        }

        public static void FarmDailyHelp()
        {
            CallRpc("allianceDailyHelpFarm", null, resp =>
            {
                MWindow.ClanHelpReward(resp["data"].AsArray.Children
                    .Select(c => new Pair<int, int>(c["typeId"].AsInt, c["amount"].AsInt)).ToList());
            });
        }

        public static void SendDailyHelp()
        {
            CallRpc("allianceDailyHelpSend", null, resp => { });
        }

        public static void ClanAccept(ClanRequest request)
        {
            // The server gets RequestId, but the local mail entry is dropped by Id, and only after
            // a reply without errorKey; on an error reply the request stays.
            CallRpc("allianceAccept", new JSONObject()
            {
                {"requestId", request.RequestId},
                {"by", request.ByUser ? "user" : "alliance"}
            }, resp =>
            {
                Gs.Mail.DropRequest(request.Id);
            });
        }

        public static void ClanReject(ClanRequest request)
        {
            CallRpc("allianceDecline", new JSONObject()
            {
                {"requestId", request.RequestId},
                {"by", request.ByUser ? "user" : "alliance"}
            }, resp =>
            {
                Gs.Mail.DropRequest(request.Id);
            });
        }

        /// <summary>
        /// Sends a chat message without the spinner; the server echoes it as a push. onFailed runs
        /// when it does not get there: a transport error or an error reply.
        /// </summary>
        public static void ChatSend(string channel, PlainOutboxMessage message, Action onFailed)
        {
            // Sends the message's own Id with the text; a reply without errorKey does nothing
            // here.
            Phoenix.AddAuthQuery(new JSONObject {{"channel", channel}, {"id", message.Id}, {"msg", message.Message}}, "chatSend",
                node => node,
                reply =>
                {
                    if (reply["errorKey"] != null)
                    {
                        onFailed();
                    }
                },
                error => onFailed(),
                0);
        }

        public static void GetTopUser(string type, int period, Action<JSONNode> handler)
        {
            // period 0 asks for the current week, 1 for the previous week, and 2 or more for all
            // time with previous false; a negative period counts as the current week.
            CallRpc("getTop", new JSONObject()
            {
                {"top", type},
                {"type", period < 2 ? "week" : "all"},
                {"previous", period == 1},
            }, handler);
        }

        public static void GetTopClans(int period, Action<JSONNode> handler)
        {
            // Same period mapping as GetTopUser, with top fixed to alliance_mission.
            CallRpc("getAllianceTop", new JSONObject()
            {
                {"top", "alliance_mission"},
                {"type", period < 2 ? "week" : "all"},
                {"previous", period == 1},
            }, handler);
        }
    }
}
