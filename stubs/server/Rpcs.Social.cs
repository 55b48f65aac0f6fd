// Part of the stand-in of the game server (not a rebuild): the clan, clan help, ratings, chat, arena
// shop and promo methods of README.md, computed from the library and the kept user state.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public static partial class Rpcs
    {
        public const string HelpLimit = "T_ERROR_DAILY_HELP_LIMIT";

        /// <summary>Sends a push {"m": method, "d": d} to the user; the running GameServer sets it.</summary>
        public static Action<string, JsonNode> Pusher = (m, d) => { };

        static partial void AddSocial(Dictionary<string, Rpc> methods)
        {
            methods["allianceGet"] = (p, u) => Clan(u)?.DeepClone() ?? new JsonObject();
            methods["allianceAccept"] = AllianceAccept;
            methods["allianceDecline"] = (p, u) => { TakeRequest(p, u); return null; };
            methods["allianceDailyHelpSend"] = HelpSend;
            methods["allianceDailyHelpFarm"] = HelpFarm;
            methods["getTop"] = (p, u) => Top(p, u, UserState.Int(u.Seed["id"]));
            methods["getAllianceTop"] = (p, u) => Top(p, u, Clan(u) == null ? 0 : UserState.Int(Clan(u)["id"]));
            methods["chatSend"] = ChatSend;
            methods["arenaShopBuy"] = ArenaShopBuy;
            methods["arenaRewardFarm"] = ArenaRewardFarm;
            methods["promoBuy"] = PromoBuy;
        }

        // ---- clan ----

        /// <summary>The user's clan as the seed keeps it, or null without one.</summary>
        static JsonObject Clan(UserState u) => u.Seed["clan"] is JsonObject c && c["id"] != null ? c : null;

        /// <summary>Drops the request letter of params requestId from the mail box and gives it back.</summary>
        static JsonNode TakeRequest(JsonObject p, UserState u)
        {
            int requestId = UserState.Int(p["requestId"]);
            var list = u.ObjData("mailBox")["list"].AsArray();
            var letter = list.FirstOrDefault(l => l["requestId"] != null && UserState.Int(l["requestId"]) == requestId)
                         ?? throw new RpcError(NotFound);
            list.Remove(letter);
            u.Touch("mailBox");
            return letter;
        }

        /// <summary>
        /// A user's request: that user joins the user's clan (ally.changed). A clan's invitation: the
        /// user joins that clan, known only by the letter's name and crest (ally.joined).
        /// </summary>
        static JsonNode AllianceAccept(JsonObject p, UserState u)
        {
            var letter = TakeRequest(p, u);
            var clan = Clan(u);
            if (Str(letter["by"]) == "user")
            {
                if (clan == null)
                    throw new RpcError(NotFound);
                var members = clan["members"].AsArray();
                int userId = UserState.Int(letter["userId"]);
                if (!members.Any(m => UserState.Int(m["userId"]) == userId))
                    members.Add(new JsonObject
                    {
                        ["userId"] = userId, ["name"] = letter["userName"]?.DeepClone(),
                        ["level"] = letter["userLevel"]?.DeepClone() ?? 1, ["leader"] = false
                    });
                Pusher("ally.changed", new JsonObject { ["data"] = clan.DeepClone() });
                return null;
            }
            u.Seed["clan"] = clan = new JsonObject
            {
                ["id"] = letter["requestId"].DeepClone(), ["name"] = letter["clanName"]?.DeepClone(),
                ["crest"] = letter["clanCrest"]?.DeepClone(),
                ["members"] = new JsonArray(new JsonObject
                {
                    ["userId"] = u.Seed["id"].DeepClone(), ["name"] = u.Seed["name"].DeepClone(),
                    ["level"] = u.Amount(Level), ["leader"] = false
                })
            };
            Pusher("ally.joined", new JsonObject { ["data"] = clan.DeepClone() });
            return null;
        }

        static JsonNode HelpSend(JsonObject p, UserState u)
        {
            var help = u.ObjData("clanHelp");
            if (UserState.Int(help["sent"]) >= UserState.Int(u.Lib["settings"]["alliance"]["dailyHelp"]["limitPerDay"]))
                throw new RpcError(HelpLimit);
            help["sent"] = UserState.Int(help["sent"]) + 1;
            u.Touch("clanHelp");
            return null;
        }

        /// <summary>The food received from the clan's help: added to the user's food; data lists it.</summary>
        static JsonNode HelpFarm(JsonObject p, UserState u)
        {
            var help = u.ObjData("clanHelp");
            if (!Bool(help["canFarm"]))
                throw new RpcError(NoReward);
            var food = Cost(Food, UserState.Int(help["received"]));
            u.Add(food);
            help["canFarm"] = false;
            u.Touch("clanHelp");
            return food;
        }

        // ---- ratings ----

        /// <summary>
        /// The seed's tops[top][type + "Previous"?], with myPlace the place of the row whose userId is
        /// mine (0 when none is).
        /// </summary>
        static JsonNode Top(JsonObject p, UserState u, int mine)
        {
            string type = Str(p["type"]);
            if (type != "week" && type != "all")
                throw new RpcError(BadRequest);
            var top = u.Seed["tops"]?[Str(p["top"]) ?? ""]?[type + (Bool(p["previous"]) ? "Previous" : "")] ?? new JsonArray();
            var row = top.AsArray().FirstOrDefault(r => UserState.Int(r["userId"]) == mine);
            return new JsonObject { ["myPlace"] = row == null ? 0 : UserState.Int(row["place"]), ["top"] = top.DeepClone() };
        }

        // ---- chat ----

        /// <summary>
        /// The message comes back as a push: ally.msg for the channel "clan" (the user must be in a
        /// clan), chat.msg for any other channel ("global" or a language).
        /// </summary>
        static JsonNode ChatSend(JsonObject p, UserState u)
        {
            string channel = Str(p["channel"]), msg = Str(p["msg"]);
            if (string.IsNullOrEmpty(channel) || string.IsNullOrEmpty(msg) || p["id"] == null)
                throw new RpcError(BadRequest);
            var clan = Clan(u);
            if (channel == "clan" && clan == null)
                throw new RpcError(NotFound);
            var me = clan?["members"].AsArray().FirstOrDefault(m => UserState.Int(m["userId"]) == UserState.Int(u.Seed["id"]));
            Pusher(channel == "clan" ? "ally.msg" : "chat.msg", new JsonObject
            {
                ["channel"] = channel, ["id"] = p["id"].DeepClone(), ["userId"] = u.Seed["id"].DeepClone(),
                ["name"] = u.Seed["name"].DeepClone(), ["msg"] = msg, ["ts"] = u.Now,
                ["crest"] = clan?["crest"]?.DeepClone() ?? "", ["leader"] = me != null && Bool(me["leader"])
            });
            return null;
        }

        // ---- arena ----

        static JsonNode ArenaShopBuy(JsonObject p, UserState u)
        {
            int id = UserState.Int(p["id"]);
            var arena = u.Obj("userArena");
            var lot = arena["shop"]?.AsArray().FirstOrDefault(l => UserState.Int(l["id"]) == id);
            if (lot == null || UserState.Int(lot["amount"]) <= 0)
                throw new RpcError(LotNotAvailable);
            var lib = u.Lib["settings"]["pvpArena"]["shop"]["lots"].AsArray().FirstOrDefault(l => UserState.Int(l["id"]) == id)
                      ?? throw new RpcError(NotFound);
            u.Pay(Cost(ArenaCoin, UserState.Int(lib["cost"])));
            u.Add(lib["rewards"]?.AsArray());
            lot["amount"] = UserState.Int(lot["amount"]) - 1;
            u.Touch("userArena");
            return null;
        }

        /// <summary>The last tournament's reward, once.</summary>
        static JsonNode ArenaRewardFarm(JsonObject p, UserState u)
        {
            var arena = u.Obj("userArena");
            if (Bool(arena["rewardFarmed"]) || arena["reward"] is not JsonArray reward || reward.Count == 0)
                throw new RpcError(NoReward);
            u.Add(reward);
            arena["rewardFarmed"] = true;
            u.Touch("userArena");
            return null;
        }

        // ---- promos ----

        /// <summary>
        /// A running promo's lots for its cost (library promoEvent); bought, the promo ends. Data
        /// {"rewards": lots}.
        /// </summary>
        static JsonNode PromoBuy(JsonObject p, UserState u)
        {
            int typeId = UserState.Int(p["typeId"]);
            var evt = u.Obj("promoEvents")["events"].AsArray().FirstOrDefault(e => UserState.Int(e["typeId"]) == typeId);
            if (evt == null || UserState.Long(evt["expireTimestamp"]) < u.Now)
                throw new RpcError(LotNotAvailable);
            var lib = u.LibFind("promoEvent", "typeId", typeId) ?? throw new RpcError(NotFound);
            u.Pay(lib["cost"]?.AsArray());
            evt["expireTimestamp"] = u.Now - 1;
            u.Touch("promoEvents");
            return Rewarded(u, lib["lots"]);
        }
    }
}
