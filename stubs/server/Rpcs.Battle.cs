// Part of the stand-in of the game server (not a rebuild): the battles. A battle's config comes
// from data/battle/; the stand-in does not replay a finished battle's moves: it reads them, takes
// a mission as won, counts a raid's damage from the number of moves and charges the skill
// recharges bought with rubies.

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public static partial class Rpcs
    {
        /// <summary>attemptId -> what the battle was started for.</summary>
        static readonly Dictionary<int, JsonObject> Attempts = new Dictionary<int, JsonObject>();
        static int _lastAttempt;

        static partial void AddBattle(Dictionary<string, Rpc> methods)
        {
            methods["missionStart"] = MissionStart;
            methods["completeMission"] = CompleteMission;
            methods["raidBossAttack"] = RaidBossAttack;
            methods["raidBossAttackEnd"] = RaidBossAttackEnd;
            methods["arenaFight"] = ArenaFight;
            methods["videoRewardFarm"] = VideoRewardFarm;
        }

        static JsonObject BattleConfig(string name) =>
            JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "data", "battle", name))).AsObject();

        static int NewAttempt(JsonObject what)
        {
            lock (Attempts)
            {
                Attempts[++_lastAttempt] = what;
                return _lastAttempt;
            }
        }

        static JsonObject Attempt(JsonObject p, string kind)
        {
            lock (Attempts)
            {
                if (!Attempts.TryGetValue(UserState.Int(p["attemptId"]), out var attempt) || (string) attempt["kind"] != kind)
                    throw new RpcError(NotFound);
                Attempts.Remove(UserState.Int(p["attemptId"]));
                return attempt;
            }
        }

        static JsonArray Moves(JsonObject p) => p["moves"] as JsonArray ?? throw new RpcError(BadRequest);

        /// <summary>
        /// The attempt's rechargeCost in rubies for each skill recharge the moves bought with them
        /// ("+&lt;skillId&gt;xR").
        /// </summary>
        static void PayRecharges(JsonObject p, JsonObject attempt, UserState u)
        {
            int bought = Moves(p).Count(m => Str(m).StartsWith("+") && Str(m).EndsWith("xR"));
            if (bought > 0)
                u.Pay(new JsonArray(new JsonObject {["typeId"] = Rubies, ["amount"] = bought * UserState.Int(attempt["rechargeCost"])}));
        }

        static JsonNode MissionStart(JsonObject p, UserState u)
        {
            int missionId = UserState.Int(p["missionId"]);
            var lib = u.LibItem(missionId);
            if (lib == null || (string) lib["type"] != "mission")
                throw new RpcError(NotFound);
            var config = BattleConfig("mission.json");
            config["stageId"] = lib["stageId"].DeepClone();
            config["attemptId"] = NewAttempt(new JsonObject {["kind"] = "mission", ["missionId"] = missionId, ["slotId"] = p["slotId"]?.DeepClone(),
                ["rechargeCost"] = config["speedUpRechargeCost"].DeepClone()});
            return config;
        }

        /// <summary>
        /// The mission's rewards (the most of each) and the mission completed; the same again is
        /// the bonus a video pays.
        /// </summary>
        static JsonNode CompleteMission(JsonObject p, UserState u)
        {
            var attempt = Attempt(p, "mission");
            PayRecharges(p, attempt, u);
            int missionId = UserState.Int(attempt["missionId"]);
            var rewards = AtMost(u.LibItem(missionId)["rewards"]);
            u.Add(rewards);
            u.Item(missionId)["completed"] = 1;
            u.Touch(missionId);
            lock (Attempts)
                Attempts[UserState.Int(p["attemptId"])] = new JsonObject {["kind"] = "bonus", ["bonus"] = rewards.DeepClone()};
            return new JsonObject {["win"] = true, ["rewards"] = rewards.DeepClone(), ["bonus"] = rewards.DeepClone()};
        }

        static JsonNode RaidBossAttack(JsonObject p, UserState u)
        {
            int roomId = UserState.Int(p["bossRoomId"]);
            var room = u.Seed["raidRooms"].AsArray().FirstOrDefault(r => UserState.Int(r["roomId"]) == roomId)?.AsObject()
                       ?? throw new RpcError(NotFound);
            var boss = RaidBoss(u, room["bossId"]);
            if (UserState.Int(room["leftHitPoints"]) <= 0)
                throw new RpcError(NotFound);
            u.Pay(new JsonArray(new JsonObject {["typeId"] = RaidToken, ["amount"] = 1}));
            var config = BattleConfig("raid.json");
            config["stageId"] = boss["stageId"].DeepClone();
            config["prototypes"].AsArray().First(pr => (string) pr["type"] == "boss")["health"] = room["leftHitPoints"].DeepClone();
            config["mission"]["entries"][0]["totalHp"] = boss["hitPoints"].DeepClone();
            config["attemptId"] = NewAttempt(new JsonObject {["kind"] = "raid", ["roomId"] = roomId, ["damagePerMove"] = config["standInDamagePerMove"].DeepClone(),
                ["rechargeCost"] = config["speedUpRechargeCost"].DeepClone()});
            return config;
        }

        static JsonNode RaidBossAttackEnd(JsonObject p, UserState u)
        {
            var attempt = Attempt(p, "raid");
            PayRecharges(p, attempt, u);
            var room = u.Seed["raidRooms"].AsArray().First(r => UserState.Int(r["roomId"]) == UserState.Int(attempt["roomId"])).AsObject();
            var boss = RaidBoss(u, room["bossId"]);
            int left = UserState.Int(room["leftHitPoints"]);
            int damage = System.Math.Min(left, Moves(p).Count * UserState.Int(attempt["damagePerMove"]));
            room["leftHitPoints"] = left - damage;
            var mine = Mine(u, room["top"]);
            if (mine == null)
                room["top"].AsArray().Add(mine = new JsonObject {["place"] = 0, ["userId"] = u.Seed["id"].DeepClone(), ["damage"] = 0,
                    ["level"] = u.Amount(Level), ["name"] = u.Seed["name"].DeepClone(), ["emblem"] = "0"});
            mine["damage"] = UserState.Int(mine["damage"]) + damage;
            int place = 1;
            foreach (var e in room["top"].AsArray().OrderByDescending(e => UserState.Int(e["damage"])))
                e["place"] = place++;
            var pushed = new JsonObject
            {
                ["bossId"] = boss["typeId"].DeepClone(), ["roomId"] = room["roomId"].DeepClone(), ["leftHitPoints"] = left - damage,
                ["top"] = room["top"].DeepClone()
            };
            Pusher("raidBoss.attacked", new JsonObject {["data"] = pushed.DeepClone()});
            if (left - damage == 0)
                Pusher("raidBoss.killed", new JsonObject {["data"] = pushed});
            return new JsonObject
            {
                ["leftHitPoints"] = left - damage, ["fullHp"] = boss["hitPoints"].DeepClone(), ["inflictedDamage"] = damage,
                ["bossId"] = boss["typeId"].DeepClone(), ["icon"] = boss["assetData"]["main"].DeepClone()
            };
        }

        /// <summary>
        /// The player's hired heroes against the data file's opponents; the stronger team (health
        /// times attack, summed) wins, and its place in the tournament rises by one.
        /// </summary>
        static JsonNode ArenaFight(JsonObject p, UserState u)
        {
            var arena = u.Lib["settings"]["pvpArena"];
            u.Pay(arena["pvpCost"]?.AsArray());
            var config = BattleConfig("pvp.json");
            var heroes = u.Lib["item"].AsArray().Where(i => (string) i["type"] == "hero" && UserState.Int(u.Item(UserState.Int(i["typeId"]))["level"]) > 0)
                .Select(i => UserState.Int(i["typeId"])).ToList();
            var fighters = config["fighters"].AsArray();
            var mine = fighters.Where(f => UserState.Int(f["team"]) == 1).ToList();
            for (int i = 0; i < mine.Count; i++)
            {
                if (i < heroes.Count)
                    mine[i]["typeId"] = heroes[i];
                else
                    fighters.Remove(mine[i]);
            }
            long Power(int team) => fighters.Where(f => UserState.Int(f["team"]) == team).Sum(f => (long) UserState.Int(f["health"]) * UserState.Int(f["attack"]));
            int winTeam = Power(1) >= Power(2) ? 1 : 2;
            var userArena = u.Obj("userArena");
            int place = UserState.Int(userArena["place"]);
            int deltaPlace = winTeam == 1 && place > 1 ? -1 : winTeam == 1 ? 0 : 1;
            userArena["place"] = place + deltaPlace;
            userArena["points"] = UserState.Int(userArena["points"]) + (winTeam == 1 ? 1 : 0);
            u.Touch("userArena");
            var rewards = (winTeam == 1 ? arena["winAward"] : arena["loseAward"])?["rewards"]?.AsArray() ?? new JsonArray();
            u.Add(rewards);
            return new JsonObject {["config"] = config, ["winTeam"] = winTeam, ["deltaPlace"] = deltaPlace, ["rewards"] = rewards.DeepClone()};
        }

        /// <summary>
        /// A watched video for a mission's bonus: one video less today, the attempt's bonus added.
        /// </summary>
        static JsonNode VideoRewardFarm(JsonObject p, UserState u)
        {
            var video = u.Obj("videoReward");
            if ((string) p["place"] != "missionBonus" || UserState.Int(video["missionBonus"]) <= 0)
                throw new RpcError(NoReward);
            var attempt = Attempt(p, "bonus");
            video["missionBonus"] = UserState.Int(video["missionBonus"]) - 1;
            u.Touch("videoReward");
            u.Add(attempt["bonus"].AsArray());
            return null;
        }
    }
}
