// Part of the stand-in of the game server (not a rebuild): the one user's state, kept in memory,
// seeded from data/user.json, with the library (data/library.json) it is read against.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    /// <summary>A game error: the reply is {"errorKey", "errorLevel"}.</summary>
    public class RpcError : Exception
    {
        public readonly string Key;
        public readonly int Level;

        public RpcError(string key, int level = 0) : base(key)
        {
            Key = key;
            Level = level;
        }
    }

    /// <summary>
    /// The user's items (one JsonObject per typeId) and objects (one per type), the seed's other
    /// users and raid rooms, and the set of what the current call changed. Not thread safe: the
    /// server calls it under one lock.
    /// </summary>
    public class UserState
    {
        public readonly JsonObject Lib;
        public readonly JsonObject Seed;
        public readonly Dictionary<int, JsonObject> Items = new Dictionary<int, JsonObject>();
        public readonly Dictionary<string, JsonObject> Objects = new Dictionary<string, JsonObject>();
        public readonly long StartTime;

        /// <summary>Unix seconds, fixed for the length of one call.</summary>
        public long Now;

        readonly Dictionary<int, JsonObject> _libItems = new Dictionary<int, JsonObject>();
        readonly List<int> _changedItems = new List<int>();
        readonly List<string> _changedObjects = new List<string>();

        public UserState(string dataDir)
        {
            Lib = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "library.json"))).AsObject();
            Seed = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "user.json"))).AsObject();
            StartTime = Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            foreach (var it in Lib["item"].AsArray())
                _libItems[Int(it["typeId"])] = it.AsObject();
            foreach (var it in Seed["items"].AsArray())
                Items[Int(it["typeId"])] = it.AsObject();
            foreach (var o in Seed["objects"].AsArray())
                Objects[(string)o["type"]] = o.AsObject();
            // Every library item has an entry, with the fields of its kind.
            foreach (var (typeId, lib) in _libItems)
                if (!Items.ContainsKey(typeId))
                    Items[typeId] = NewItem(typeId, (string)lib["type"]);
            SetSeedTimes();
        }

        /// <summary>A timestamp of 0 in the seed file is taken relative to the start time.</summary>
        void SetSeedTimes()
        {
            foreach (var it in Items.Values)
                if (it.ContainsKey("lastGenTimestamp") && Long(it["lastGenTimestamp"]) == 0)
                    it["lastGenTimestamp"] = StartTime;
            foreach (var letter in ObjData("mailBox")["list"].AsArray())
                if (Long(letter["ts"]) == 0)
                    letter["ts"] = StartTime;
            var shop = ObjData("userShop");
            if (Long(shop["shopUpdateTimestamp"]) == 0)
                shop["shopUpdateTimestamp"] = StartTime + 86400;
            foreach (var e in Obj("promoEvents")["events"].AsArray())
                if (Long(e["expireTimestamp"]) == 0)
                    e["expireTimestamp"] = StartTime + 86400;
            var arena = Obj("userArena");
            if (Long(arena["tournamentEndTimestamp"]) == 0)
                arena["tournamentEndTimestamp"] = StartTime + Rpcs.TournamentSeconds;
        }

        static JsonObject NewItem(int typeId, string kind)
        {
            var it = new JsonObject { ["typeId"] = typeId };
            switch (kind)
            {
                case "resource":
                case "heroItem": it["amount"] = 0; break;
                case "refillable": it["amount"] = 0; it["lastGenTimestamp"] = 0; break;
                case "collection":
                case "heroSkill": it["level"] = 0; break;
                case "hero": it["level"] = 1; it["xp"] = 0; it["tier"] = 1; it["slots"] = new JsonArray(0, 0, 0, 0); break;
                case "mission": it["completed"] = 0; break;
                case "quest": it["progress"] = 0; it["state"] = 0; break;
                case "stage": it["unlocked"] = 0; break;
                case "stageSlot": it["difficulty"] = 0; it["refillTimestamp"] = 0; break;
            }
            return it;
        }

        // ---- reading and changing ----

        public JsonObject LibItem(int typeId) => _libItems.TryGetValue(typeId, out var it) ? it : null;

        /// <summary>The library entry of list <paramref name="list"/> whose <paramref name="key"/> is <paramref name="id"/>.</summary>
        public JsonObject LibFind(string list, string key, int id) =>
            Lib[list]?.AsArray().FirstOrDefault(e => Int(e[key]) == id)?.AsObject();

        /// <summary>The live item; a refillable is first brought up to date.</summary>
        public JsonObject Item(int typeId)
        {
            if (!Items.TryGetValue(typeId, out var it))
                return null;
            var lib = LibItem(typeId);
            if (lib != null && (string)lib["type"] == "refillable")
                Regenerate(it, Int(lib["capacity"]), Int(lib["generateDuration"]));
            return it;
        }

        /// <summary>+1 per generateDuration up to capacity; full, the clock restarts from now.</summary>
        void Regenerate(JsonObject it, int capacity, int duration)
        {
            int amount = Int(it["amount"]);
            long last = Long(it["lastGenTimestamp"]);
            if (amount >= capacity)
            {
                it["lastGenTimestamp"] = Now;
                return;
            }
            long steps = duration > 0 ? Math.Max(0, (Now - last) / duration) : 0;
            if (steps == 0)
                return;
            amount = (int)Math.Min(capacity, amount + steps);
            it["amount"] = amount;
            it["lastGenTimestamp"] = amount >= capacity ? Now : last + steps * duration;
        }

        public int Amount(int typeId)
        {
            var it = Item(typeId);
            return it == null ? 0 : Int(it["amount"]);
        }

        public bool CanPay(JsonArray cost) =>
            cost == null || cost.All(c => Amount(Int(c["typeId"])) >= Int(c["amount"]));

        /// <summary>Checks the whole cost first, then takes it; short: T_ERROR_NOT_ENOUGH_RESOURCES.</summary>
        public void Pay(JsonArray cost)
        {
            if (!CanPay(cost))
                throw new RpcError(Rpcs.NotEnoughResources);
            foreach (var c in cost ?? new JsonArray())
                AddAmount(Int(c["typeId"]), -Int(c["amount"]));
        }

        public void Add(JsonArray rewards)
        {
            foreach (var r in rewards ?? new JsonArray())
                AddAmount(Int(r["typeId"]), Int(r["amount"]));
        }

        /// <summary>Adds to an item's amount; a loot box goes to lootBoxState.</summary>
        public void AddAmount(int typeId, int amount)
        {
            if (LibItem(typeId) == null && LibFind("lootBox", "typeId", typeId) != null)
            {
                var list = Obj("lootBoxState")["lootBoxList"].AsArray();
                var box = list.FirstOrDefault(b => Int(b["typeId"]) == typeId);
                if (box == null)
                    list.Add(box = new JsonObject { ["typeId"] = typeId, ["amount"] = 0, ["refillTimestamp"] = 0 });
                box["amount"] = Int(box["amount"]) + amount;
                Touch("lootBoxState");
                return;
            }
            var it = Item(typeId);
            if (it == null)
                Items[typeId] = it = new JsonObject { ["typeId"] = typeId, ["amount"] = 0 };
            it["amount"] = Int(it["amount"]) + amount;
            Touch(typeId);
        }

        public JsonObject Obj(string type) => Objects.TryGetValue(type, out var o) ? o : null;

        /// <summary>The payload of an object that carries it under "data".</summary>
        public JsonNode ObjData(string type) => Obj(type)?["data"];

        public void Touch(int typeId)
        {
            if (!_changedItems.Contains(typeId))
                _changedItems.Add(typeId);
        }

        public void Touch(string objectType)
        {
            if (!_changedObjects.Contains(objectType))
                _changedObjects.Add(objectType);
        }

        // ---- replies ----

        /// <summary>Starts a call: fixes the clock and forgets the last call's changes.</summary>
        public void Begin()
        {
            Now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            _changedItems.Clear();
            _changedObjects.Clear();
        }

        public bool Changed => _changedItems.Count > 0 || _changedObjects.Count > 0;

        public JsonObject Snapshot() => Part(Items.Keys, Objects.Keys, true);

        /// <summary>The state part of a reply: id, notifications and what this call changed.</summary>
        public JsonObject StatePart() => Part(_changedItems, _changedObjects, false);

        JsonObject Part(IEnumerable<int> items, IEnumerable<string> objects, bool full)
        {
            var part = new JsonObject { ["id"] = Seed["id"].DeepClone() };
            if (full)
                part["name"] = Seed["name"].DeepClone();
            part["items"] = new JsonArray(items.Select(t => (JsonNode)Item(t).DeepClone()).ToArray());
            part["objects"] = new JsonArray(objects.Select(o => (JsonNode)Objects[o].DeepClone()).ToArray());
            if (full)
                part["split"] = Seed["split"].DeepClone();
            part["notifications"] = Seed["notifications"].DeepClone();
            return part;
        }

        // ---- JSON numbers, from numbers or strings ----

        public static long Long(JsonNode n)
        {
            if (n == null)
                throw new RpcError(Rpcs.BadRequest);
            string s = n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString();
            if (!double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                throw new RpcError(Rpcs.BadRequest);
            return (long)d;
        }

        public static int Int(JsonNode n) => (int)Long(n);
    }
}
