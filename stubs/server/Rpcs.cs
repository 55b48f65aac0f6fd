// Part of the stand-in of the game server (not a rebuild): the RPC methods of the protocol in README.md,
// each computed from its params, the library and the kept user state.

using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>
    /// One RPC method: reads its params and the user state, changes the state (marking what it
    /// changed with Touch, which Pay and Add do by themselves) and returns the reply's data
    /// (null for {}), or throws RpcError.
    /// </summary>
    public delegate JsonNode Rpc(JsonObject p, UserState u);

    public static partial class Rpcs
    {
        public const string BadRequest = "T_ERROR_BAD_REQUEST";
        public const string NotFound = "T_ERROR_NOT_FOUND";
        public const string NotEnoughResources = "T_ERROR_NOT_ENOUGH_RESOURCES";
        public const string BusinessNotReady = "T_ERROR_BUSINESS_NOT_READY";
        public const string BusinessMaxLevel = "T_ERROR_BUSINESS_MAX_LEVEL";
        public const string LotNotAvailable = "T_ERROR_SHOP_LOT_NOT_AVAILABLE";
        public const string NoReward = "T_ERROR_NO_REWARD";
        public const string StageAlreadyUnlocked = "T_ERROR_STAGE_ALREADY_UNLOCKED";
        public const string UserNotFound = "T_ERROR_USER_NOT_FOUND";

        const int Gold = 3, Rubies = 2, ArenaCoin = 1429, Level = 6;

        /// <summary>The library gives no tournament length; the stand-in runs a week.</summary>
        public const long TournamentSeconds = 7 * 86400;

        /// <summary>
        /// Method name -> handler. Add a method by adding a line, or a group of them in a file of its
        /// own that fills one of the partial Add methods below.
        /// </summary>
        public static readonly Dictionary<string, Rpc> Methods = Build();

        static partial void AddBattle(Dictionary<string, Rpc> methods);
        static partial void AddTeam(Dictionary<string, Rpc> methods);
        static partial void AddSocial(Dictionary<string, Rpc> methods);

        static Dictionary<string, Rpc> Build()
        {
            var methods = Base();
            AddBattle(methods);
            AddTeam(methods);
            AddSocial(methods);
            return methods;
        }

        static Dictionary<string, Rpc> Base() => new Dictionary<string, Rpc>
        {
            ["userState"] = (p, u) => u.Snapshot(),
            ["businessGet"] = (p, u) => u.ObjData("business"),
            ["businessFarm"] = BusinessFarm,
            ["businessUpgrade"] = BusinessUpgrade,
            ["globalShopGet"] = (p, u) => u.ObjData("userShop"),
            ["globalShopBuy"] = GlobalShopBuy,
            ["globalShopRefresh"] = GlobalShopRefresh,
            ["mailbox"] = (p, u) => u.ObjData("mailBox"),
            ["mailboxRemove"] = MailboxRemove,
            ["mailboxFarm"] = MailboxFarm,
            ["raidBossGet"] = RaidBossGet,
            ["raidBossPowerUp"] = RaidBossPowerUp,
            ["raidBossTop"] = RaidBossTop,
            ["raidBossResults"] = RaidBossResults,
            ["unlockStage"] = UnlockStage,
            ["userInfo"] = UserInfo,
            ["arenaGet"] = ArenaGet,
        };

        // ---- business ----

        /// <summary>The kept business of that id; one the library has but the user lacks starts at level 0.</summary>
        static JsonObject Business(UserState u, int id, out JsonObject lib)
        {
            lib = u.LibFind("business", "id", id) ?? throw new RpcError(NotFound);
            var list = u.ObjData("business").AsArray();
            var b = list.FirstOrDefault(e => UserState.Int(e["id"]) == id)?.AsObject();
            if (b == null)
                list.Add(b = new JsonObject { ["id"] = id, ["level"] = 0, ["availableTimestamp"] = 0 });
            return b;
        }

        static JsonObject BusinessLevel(JsonObject lib, int level) =>
            lib["levels"].AsArray().FirstOrDefault(l => UserState.Int(l["level"]) == level)?.AsObject();

        static JsonNode BusinessFarm(JsonObject p, UserState u)
        {
            var b = Business(u, UserState.Int(p["id"]), out var lib);
            int level = UserState.Int(b["level"]);
            var levelData = BusinessLevel(lib, level);
            if (level <= 0 || levelData == null || u.Now < UserState.Long(b["availableTimestamp"]))
                throw new RpcError(BusinessNotReady);
            u.AddAmount(Gold, UserState.Int(levelData["goldAmount"]));
            b["availableTimestamp"] = u.Now + UserState.Long(lib["cooldown"]);
            u.Touch("business");
            return null;
        }

        static JsonNode BusinessUpgrade(JsonObject p, UserState u)
        {
            var b = Business(u, UserState.Int(p["id"]), out var lib);
            int level = UserState.Int(b["level"]);
            var next = BusinessLevel(lib, level + 1) ?? throw new RpcError(BusinessMaxLevel);
            u.Pay(next["upgradeCost"]?.AsArray());
            b["level"] = level + 1;
            if (level == 0)
                b["availableTimestamp"] = u.Now;
            u.Touch("business");
            return null;
        }

        // ---- global shop ----

        static JsonNode GlobalShopBuy(JsonObject p, UserState u)
        {
            int lotId = UserState.Int(p["lotId"]);
            var shop = u.ObjData("userShop");
            var lot = shop["shopItems"].AsArray().FirstOrDefault(l => UserState.Int(l["id"]) == lotId);
            if (lot == null || UserState.Int(lot["amount"]) <= 0)
                throw new RpcError(LotNotAvailable);
            var lib = u.LibFind("shopItem", "id", lotId) ?? throw new RpcError(NotFound);
            u.Pay(lib["cost"]?.AsArray());
            u.Add(lib["reward"]?.AsArray());
            lot["amount"] = UserState.Int(lot["amount"]) - 1;
            u.Touch("userShop");
            return null;
        }

        static JsonNode GlobalShopRefresh(JsonObject p, UserState u)
        {
            var shop = u.ObjData("userShop");
            u.Pay(Cost(Rubies, UserState.Int(shop["refreshCost"])));
            var lots = u.Lib["shopItem"].AsArray()
                .OrderBy(l => l["order"] == null ? 0 : UserState.Int(l["order"]))
                .Select(l => (JsonNode)new JsonObject { ["id"] = l["id"].DeepClone(), ["amount"] = 1 });
            shop["shopItems"] = new JsonArray(lots.ToArray());
            shop["shopUpdateTimestamp"] = u.Now + 86400;
            u.Touch("userShop");
            return null;
        }

        // ---- mail ----

        static JsonNode MailboxRemove(JsonObject p, UserState u)
        {
            var ids = (p["ids"] as JsonArray ?? throw new RpcError(BadRequest)).Select(Str).ToHashSet();
            var list = u.ObjData("mailBox")["list"].AsArray();
            foreach (var letter in list.Where(l => ids.Contains(Str(l["id"]))).ToList())
                list.Remove(letter);
            u.Touch("mailBox");
            return null;
        }

        static JsonNode MailboxFarm(JsonObject p, UserState u)
        {
            string id = Str(p["id"]);
            var letter = u.ObjData("mailBox")["list"].AsArray().FirstOrDefault(l => Str(l["id"]) == id);
            var data = letter?["data"];
            if (letter == null || Str(letter["type"]) != "raidBoss.killed" || Str(data?["status"]) != "rewardAvailable")
                throw new RpcError(NoReward);
            var boss = u.LibFind("raidBoss", "typeId", UserState.Int(data["bossId"])) ?? throw new RpcError(NotFound);
            u.Add(boss["rewardsByPlace"]?[0]?["rewards"]?.AsArray());
            data["status"] = "rewardFarmed";
            u.Touch("mailBox");
            return null;
        }

        // ---- raid boss ----

        static JsonObject RaidBoss(UserState u, JsonNode bossId) =>
            u.LibFind("raidBoss", "typeId", UserState.Int(bossId)) ?? throw new RpcError(NotFound);

        /// <summary>The boss's room still alive (the newest); none: a new one at full hit points.</summary>
        static JsonObject CurrentRoom(UserState u, JsonObject boss)
        {
            int bossId = UserState.Int(boss["typeId"]);
            var rooms = u.Seed["raidRooms"].AsArray();
            var room = rooms.Where(r => UserState.Int(r["bossId"]) == bossId && UserState.Int(r["leftHitPoints"]) > 0)
                .OrderByDescending(r => UserState.Int(r["roomId"])).FirstOrDefault()?.AsObject();
            if (room == null)
            {
                int roomId = rooms.Select(r => UserState.Int(r["roomId"])).DefaultIfEmpty(0).Max() + 1;
                rooms.Add(room = new JsonObject
                {
                    ["roomId"] = roomId, ["bossId"] = bossId, ["leftHitPoints"] = boss["hitPoints"].DeepClone(),
                    ["top"] = new JsonArray()
                });
            }
            return room;
        }

        static JsonNode Mine(UserState u, JsonNode top) =>
            top?.AsArray().FirstOrDefault(e => UserState.Int(e["userId"]) == UserState.Int(u.Seed["id"]));

        static JsonNode RaidBossGet(JsonObject p, UserState u)
        {
            var boss = RaidBoss(u, p["bossId"]);
            var room = CurrentRoom(u, boss);
            return new JsonObject
            {
                ["bossId"] = boss["typeId"].DeepClone(), ["roomId"] = room["roomId"].DeepClone(),
                ["leftHitPoints"] = room["leftHitPoints"].DeepClone(), ["top"] = room["top"].DeepClone()
            };
        }

        static JsonNode RaidBossPowerUp(JsonObject p, UserState u)
        {
            var boss = RaidBoss(u, p["bossId"]);
            u.Pay(Cost(Rubies, UserState.Int(u.Lib["settings"]["raidBossConfig"]["raidBossPowerUpCost"])));
            u.AddAmount(UserState.Int(boss["powerUpResourceId"]), 1);
            return null;
        }

        static JsonNode RaidBossTop(JsonObject p, UserState u)
        {
            var boss = RaidBoss(u, p["bossId"]);
            string type = Str(p["type"]);
            if (type != "daily" && type != "alltime")
                throw new RpcError(BadRequest);
            var tops = u.Seed["raidTops"]?.AsArray().FirstOrDefault(t => UserState.Int(t["bossId"]) == UserState.Int(boss["typeId"]));
            var top = tops?[type + (Bool(p["previous"]) ? "Previous" : "")] ?? new JsonArray();
            var mine = Mine(u, top);
            return new JsonObject
            {
                ["myPlace"] = mine == null ? 0 : UserState.Int(mine["place"]),
                ["myDamage"] = mine == null ? 0 : UserState.Int(mine["damage"]),
                ["top"] = top.DeepClone()
            };
        }

        static JsonNode RaidBossResults(JsonObject p, UserState u)
        {
            int roomId = UserState.Int(p["bossRoomId"]);
            var room = u.Seed["raidRooms"].AsArray().FirstOrDefault(r => UserState.Int(r["roomId"]) == roomId)
                       ?? throw new RpcError(NotFound);
            var boss = RaidBoss(u, room["bossId"]);
            var mine = Mine(u, room["top"]);
            JsonNode rewards = null;
            if (mine != null)
            {
                int place = UserState.Int(mine["place"]);
                rewards = boss["rewardsByPlace"]?.AsArray()
                    .FirstOrDefault(r => UserState.Int(r["min"]) <= place && place <= UserState.Int(r["max"]))?["rewards"];
            }
            return new JsonObject
            {
                ["rewards"] = rewards?.DeepClone() ?? new JsonArray(),
                ["top"] = room["top"].DeepClone(),
                ["fullHp"] = boss["hitPoints"].DeepClone(),
                ["inflictedDamage"] = mine == null ? 0 : UserState.Int(mine["damage"])
            };
        }

        // ---- stages, users, arena ----

        static JsonNode UnlockStage(JsonObject p, UserState u)
        {
            int stageId = UserState.Int(p["stageId"]);
            var lib = u.LibItem(stageId);
            if (lib == null || Str(lib["type"]) != "stage")
                throw new RpcError(NotFound);
            var stage = u.Item(stageId);
            if (UserState.Int(stage["unlocked"]) == 1)
                throw new RpcError(StageAlreadyUnlocked);
            u.Pay(lib["unlockCost"]?.AsArray());
            stage["unlocked"] = 1;
            u.Touch(stageId);
            return null;
        }

        static JsonNode UserInfo(JsonObject p, UserState u)
        {
            int userId = UserState.Int(p["userId"]);
            var known = u.Seed["users"]?.AsArray().FirstOrDefault(e => UserState.Int(e["id"]) == userId)
                        ?? throw new RpcError(UserNotFound);
            bool self = userId == UserState.Int(u.Seed["id"]);
            return new JsonObject
            {
                ["id"] = userId,
                ["name"] = self ? u.Seed["name"].DeepClone() : known["name"]?.DeepClone(),
                ["level"] = self ? u.Amount(Level) : UserState.Int(known["level"]),
                ["might"] = known["might"]?.DeepClone() ?? 0,
                ["clanName"] = known["clanName"]?.DeepClone() ?? ""
            };
        }

        /// <summary>
        /// When the tournament has ended, a new one starts: the reward of the place reached
        /// (settings.pvpArena.topAward), points 0, the shop lots back to their limits.
        /// </summary>
        static JsonNode ArenaGet(JsonObject p, UserState u)
        {
            var arena = u.Obj("userArena");
            long end = UserState.Long(arena["tournamentEndTimestamp"]);
            if (u.Now >= end)
            {
                var pvp = u.Lib["settings"]["pvpArena"];
                int place = UserState.Int(arena["place"]);
                var award = pvp["topAward"]?.AsArray().FirstOrDefault(a =>
                    UserState.Int(a["placeMin"]) <= place && place <= UserState.Int(a["placeMax"]));
                var reward = new JsonArray();
                if (award != null)
                    foreach (var (field, typeId) in new[] { ("gold", Gold), ("pvpCoin", ArenaCoin), ("ruby", Rubies) })
                        if (award[field] != null && UserState.Int(award[field]) > 0)
                            reward.Add(new JsonObject { ["typeId"] = typeId, ["amount"] = UserState.Int(award[field]) });
                arena["reward"] = reward;
                arena["rewardFarmed"] = reward.Count == 0;
                arena["points"] = 0;
                while (end <= u.Now)
                    end += TournamentSeconds;
                arena["tournamentEndTimestamp"] = end;
                var lots = pvp["shop"]?["lots"]?.AsArray().Select(l =>
                    (JsonNode)new JsonObject { ["id"] = l["id"].DeepClone(), ["amount"] = l["limit"]?.DeepClone() ?? 1 });
                arena["shop"] = new JsonArray(lots?.ToArray() ?? new JsonNode[0]);
            }
            u.Touch("userArena");
            var payload = arena.DeepClone().AsObject();
            payload.Remove("type");
            return payload;
        }

        // ---- helpers ----

        /// <summary>Adds the rewards and answers them as data {"rewards"}.</summary>
        static JsonNode Rewarded(UserState u, JsonNode reward)
        {
            u.Add(reward?.AsArray());
            return new JsonObject { ["rewards"] = reward?.DeepClone() ?? new JsonArray() };
        }

        /// <summary>A library list of ranged rewards ({typeId, min, max}) at their most.</summary>
        static JsonArray AtMost(JsonNode ranged) =>
            new JsonArray(ranged?.AsArray().Select(r => (JsonNode)new JsonObject { ["typeId"] = r["typeId"].DeepClone(), ["amount"] = r["max"].DeepClone() })
                .ToArray() ?? new JsonNode[0]);

        static JsonArray Cost(int typeId, int amount) =>
            new JsonArray(new JsonObject { ["typeId"] = typeId, ["amount"] = amount });

        /// <summary>A string param or field; a number is taken as its text.</summary>
        public static string Str(JsonNode n) =>
            n == null ? null : n.GetValueKind() == JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();

        /// <summary>true, or a non-zero number, or "true"/"1".</summary>
        public static bool Bool(JsonNode n)
        {
            if (n == null)
                return false;
            switch (n.GetValueKind())
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.Number: return UserState.Long(n) != 0;
                default: return Str(n) == "true" || Str(n) == "1";
            }
        }
    }
}
