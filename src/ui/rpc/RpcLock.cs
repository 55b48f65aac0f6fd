using System;
using System.Collections.Generic;
using System.Linq;
using api.R;
using state.mail;
using tutor.runner;
using ui.layout;
using ui.layout.core;
using ui.managers;
using utils.lang;
using utils.SimpleJSON;

namespace ui.rpc
{
    /// <summary>
    /// The bigger actions. One runs at a time, behind the spinner: a call made while the spinner
    /// shows does nothing.
    /// </summary>
    public static class RpcLock
    {
        private static void Call(string method, JSONNode @params, Action<JSONNode> handler)
        {
            if (MOverlay.IsSpinning)
            {
                return;
            }

            Rpc.SpinnerQuery(method, @params, handler);
        }

        /// <summary>
        /// Restores a stage with its fragments, then shows its region.
        /// </summary>
        public static void UnlockStage(int stageId)
        {
            Call("unlockStage", new JSONObject {{"stageId", stageId}}, data =>
            {
                MWindow.PopAll();
                MMain.RegionMap(stageId);
            });
        }

        /// <summary>
        /// Shows the user who asks to join the clan, with the request to accept.
        /// </summary>
        public static void UserInfo(int userId, ClanRequest request)
        {
            Call("userInfo", new JSONObject {{"userId", userId}}, data => MWindow.UserInfo(data, request));
        }

        /// <summary>
        /// Each entry is (item type id, amount, hero id the copies come off, 0 for spare ones).
        /// </summary>
        public static void CraftItems(List<Triplet<int, int, int>> items, string currency, Action<CraftItemsResponse> handler)
        {
            var list = new JSONArray();
            foreach (var item in items)
            {
                list.Add(new JSONObject {{"typeId", item.First}, {"amount", item.Second}, {"heroId", item.Third}});
            }

            Call("craftItems", new JSONObject {{"items", list}, {"currency", currency}}, data => handler(new CraftItemsResponse(data)));
        }

        /// <summary>
        /// Reads the arena tournament again (the state applies it), then runs onDone.
        /// </summary>
        public static void ArenaGet(Action onDone)
        {
            Call("arenaGet", null, data => onDone());
        }

        /// <summary>
        /// Sends a finished mission's moves. A win shows its rewards; otherwise the player is back
        /// in the region, where a tutorial for the loss may start.
        /// </summary>
        public static void CompleteMission(int slotId, int missionId, int attemptId, List<string> moves)
        {
            var list = new JSONArray();
            foreach (var move in moves)
            {
                list.Add(move);
            }

            Call("completeMission", new JSONObject {{"slotId", slotId}, {"missionId", missionId}, {"attemptId", attemptId}, {"moves", list}}, data =>
            {
                if (data["win"].AsBool)
                {
                    MWindow.AhoyVictory(Rewards(data["rewards"]), Rewards(data["bonus"]), missionId, attemptId);
                    return;
                }

                MMain.LastRegion();
                MHeader.Default();
                MFooter.Navigation(NavigationKind.InMap);
                Scenarios.LoseMission(missionId);
            });
        }

        /// <summary>
        /// Asks the server for a mission's battle and starts it on the battle screen.
        /// </summary>
        public static void StartMission(int slotId, int missionId)
        {
            Call("missionStart", new JSONObject {{"slotId", slotId}, {"missionId", missionId}}, data =>
            {
                MWindow.PopAll();
                new CoreSandbox(data["attemptId"].AsInt, slotId, missionId, data);
            });
        }

        /// <summary>
        /// Asks the server for an arena fight and plays it on the battle screen.
        /// </summary>
        public static void ArenaFight()
        {
            Call("arenaFight", null, data => new PvpSandbox(data["config"], data["winTeam"].AsInt, data["deltaPlace"].AsInt, Rewards(data["rewards"])));
        }

        private static List<Pair<int, int>> Rewards(JSONNode list)
        {
            return list.AsArray.Children.Select(r => new Pair<int, int>(r["typeId"].AsInt, r["amount"].AsInt)).ToList();
        }
    }
}
