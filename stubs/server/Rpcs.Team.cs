// Part of the stand-in of the game server (not a rebuild): the methods of the team, the forge, the
// quests, the buy windows, the loot boxes and the ruby packs (README.md lists them).

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServerStandIn
{
    public static partial class Rpcs
    {
        public const string BadReceipt = "T_ERROR_BAD_RECEIPT";
        public const string ItemMaxLevel = "T_ERROR_ITEM_MAX_LEVEL";

        const int Food = 33, ArenaToken = 1428, RaidToken = 1699;

        /// <summary>The draws of the forge's gold chance and of loot box rewards.</summary>
        static readonly Random Rng = new Random(11);

        static partial void AddTeam(Dictionary<string, Rpc> methods)
        {
            methods["heroEquip"] = HeroEquip;
            methods["heroUnequip"] = HeroUnequip;
            methods["craftItems"] = CraftItems;
            methods["dailyQuestFarm"] = DailyQuestFarm;
            methods["dailyChestOpen"] = DailyChestOpen;
            methods["dailyBonusFarm"] = DailyBonusFarm;
            methods["questFarm"] = QuestFarm;
            methods["buyFood"] = (p, u) => BuyLot(p, u, "foodBuyCost", "foodAmount", Food);
            methods["buyArenaTokens"] = (p, u) => BuyLot(p, u, "arenaTokenBuyCost", "tokenAmount", ArenaToken);
            methods["buyRaidTokens"] = (p, u) => BuyLot(p, u, "raidTokenBuyCost", "tokenAmount", RaidToken);
            methods["lootBoxOpen"] = LootBoxOpen;
            methods["billingPurchase"] = BillingPurchase;
        }

        // ---- heroes and equipment ----

        /// <summary>A hired hero (level > 0) and its library entry.</summary>
        static JsonObject Hero(UserState u, JsonNode heroId, out JsonObject lib)
        {
            int id = UserState.Int(heroId);
            lib = u.LibItem(id);
            var hero = u.Item(id);
            if (lib == null || Str(lib["type"]) != "hero" || UserState.Int(hero["level"]) <= 0)
                throw new RpcError(NotFound);
            return hero;
        }

        static JsonObject HeroItemLib(UserState u, int typeId)
        {
            var lib = u.LibItem(typeId);
            if (lib == null || Str(lib["type"]) != "heroItem")
                throw new RpcError(NotFound);
            return lib;
        }

        static int SlotIndex(JsonNode slot)
        {
            int i = UserState.Int(slot);
            if (i < 0 || i > 3)
                throw new RpcError(BadRequest);
            return i;
        }

        /// <summary>A spare item of the hero's class and of that slot goes into the empty slot.</summary>
        static JsonNode HeroEquip(JsonObject p, UserState u)
        {
            var hero = Hero(u, p["heroId"], out var heroLib);
            int slot = SlotIndex(p["slot"]);
            int typeId = UserState.Int(p["typeId"]);
            var lib = HeroItemLib(u, typeId);
            var slots = hero["slots"].AsArray();
            if (UserState.Int(slots[slot]) != 0 || UserState.Int(lib["slot"]) != slot
                || Str(lib["heroEquipType"]) != Str(heroLib["heroPirateClass"]))
                throw new RpcError(BadRequest);
            u.Pay(Cost(typeId, 1));
            slots[slot] = typeId;
            u.Touch(UserState.Int(hero["typeId"]));
            return null;
        }

        static JsonNode HeroUnequip(JsonObject p, UserState u)
        {
            var hero = Hero(u, p["heroId"], out _);
            int slot = SlotIndex(p["slot"]);
            var slots = hero["slots"].AsArray();
            int typeId = UserState.Int(slots[slot]);
            if (typeId == 0)
                throw new RpcError(BadRequest);
            slots[slot] = 0;
            u.AddAmount(typeId, 1);
            u.Touch(UserState.Int(hero["typeId"]));
            return null;
        }

        /// <summary>
        /// Each pair of the copies sent (of one equip type, slot, craft group and level; those with a
        /// heroId come off that hero) makes one item of the next level: always with rubies, by the
        /// level's chance with gold. Data: {items: [{typeId, amount}], broken: failed pairs}.
        /// </summary>
        static JsonNode CraftItems(JsonObject p, UserState u)
        {
            var entries = (p["items"] as JsonArray ?? throw new RpcError(BadRequest))
                .Select(e => (typeId: UserState.Int(e["typeId"]), amount: UserState.Int(e["amount"]), heroId: UserState.Int(e["heroId"])))
                .Where(e => e.amount > 0).ToList();
            bool ruby = Str(p["currency"]) == "ruby";
            if (!ruby && Str(p["currency"]) != "gold")
                throw new RpcError(BadRequest);
            int total = entries.Sum(e => e.amount);
            if (total < 2 || total % 2 != 0)
                throw new RpcError(BadRequest);
            var libs = entries.Select(e => HeroItemLib(u, e.typeId)).ToList();
            string[] same = { "heroEquipType", "slot", "craftGroup", "level" };
            if (libs.Any(l => same.Any(k => Str(l[k]) != Str(libs[0][k]))))
                throw new RpcError(BadRequest);
            int level = UserState.Int(libs[0]["level"]);
            var next = u.Lib["item"].AsArray().FirstOrDefault(i => Str(i["type"]) == "heroItem"
                && same.Take(3).All(k => Str(i[k]) == Str(libs[0][k])) && UserState.Int(i["level"]) == level + 1)
                ?? throw new RpcError(ItemMaxLevel);
            var upgrade = u.Lib["settings"]["heroItemUpgrade"].AsArray().FirstOrDefault(r => UserState.Int(r["level"]) == level)
                          ?? throw new RpcError(ItemMaxLevel);

            // The copies must be there: spare ones by amount, the others in the named hero's slot.
            foreach (var g in entries.Where(e => e.heroId == 0).GroupBy(e => e.typeId))
                if (u.Amount(g.Key) < g.Sum(e => e.amount))
                    throw new RpcError(NotEnoughResources);
            var worn = entries.Where(e => e.heroId != 0).ToList();
            foreach (var e in worn)
                if (e.amount != 1 || !Hero(u, e.heroId, out _)["slots"].AsArray().Any(s => UserState.Int(s) == e.typeId))
                    throw new RpcError(BadRequest);

            int pairs = total / 2;
            u.Pay(Cost(ruby ? Rubies : Gold, pairs * UserState.Int(upgrade[ruby ? "ruby" : "gold"])));
            foreach (var e in entries.Where(e => e.heroId == 0))
                u.AddAmount(e.typeId, -e.amount);
            foreach (var e in worn)
            {
                var slots = u.Item(e.heroId)["slots"].AsArray();
                int i = slots.Select(s => UserState.Int(s)).ToList().IndexOf(e.typeId);
                slots[i] = 0;
                u.Touch(e.heroId);
            }

            double chance = upgrade["chance"].GetValue<double>();
            int made = Enumerable.Range(0, pairs).Count(_ => ruby || Rng.NextDouble() < chance);
            var items = new JsonArray();
            if (made > 0)
            {
                u.AddAmount(UserState.Int(next["typeId"]), made);
                items.Add(new JsonObject { ["typeId"] = next["typeId"].DeepClone(), ["amount"] = made });
            }
            return new JsonObject { ["items"] = items, ["broken"] = pairs - made };
        }

        // ---- quests ----

        /// <summary>A daily quest with its reward ready: reward and points added, state 4 (completed).</summary>
        static JsonNode DailyQuestFarm(JsonObject p, UserState u)
        {
            var daily = u.Obj("dailyQuests");
            int id = UserState.Int(p["id"]);
            var quest = daily["quests"].AsArray().FirstOrDefault(q => UserState.Int(q["id"]) == id);
            if (quest == null || UserState.Int(quest["state"]) != 3)
                throw new RpcError(NoReward);
            quest["state"] = 4;
            daily["points"] = UserState.Int(daily["points"]) + UserState.Int(quest["points"]);
            u.Touch("dailyQuests");
            return Rewarded(u, quest["reward"]);
        }

        /// <summary>A chest not yet opened whose points are reached.</summary>
        static JsonNode DailyChestOpen(JsonObject p, UserState u)
        {
            var daily = u.Obj("dailyQuests");
            int index = UserState.Int(p["index"]);
            var chests = daily["chests"].AsArray();
            var chest = index >= 0 && index < chests.Count ? chests[index] : null;
            if (chest == null || Bool(chest["opened"]) || UserState.Int(daily["points"]) < UserState.Int(chest["points"]))
                throw new RpcError(NoReward);
            chest["opened"] = true;
            u.Touch("dailyQuests");
            return Rewarded(u, chest["reward"]);
        }

        static JsonNode DailyBonusFarm(JsonObject p, UserState u)
        {
            var bonus = u.Obj("dailyQuests")["bonus"];
            if (!Bool(bonus["canFarm"]))
                throw new RpcError(NoReward);
            bonus["canFarm"] = false;
            u.Touch("dailyQuests");
            return Rewarded(u, bonus["reward"]);
        }

        /// <summary>A main quest with its reward ready: its library rewards at their max amounts, state 4.</summary>
        static JsonNode QuestFarm(JsonObject p, UserState u)
        {
            int typeId = UserState.Int(p["typeId"]);
            var lib = u.LibItem(typeId);
            var quest = u.Item(typeId);
            if (lib == null || Str(lib["type"]) != "quest" || UserState.Int(quest["state"]) != 3)
                throw new RpcError(NoReward);
            quest["state"] = 4;
            u.Touch(typeId);
            return Rewarded(u, AtMost(lib["rewards"]));
        }

        // ---- buying, loot boxes, ruby packs ----

        /// <summary>Lot {lot} (its index) of a settings block {lots: [{amountField, cost}]}: pay, add.</summary>
        static JsonNode BuyLot(JsonObject p, UserState u, string block, string amountField, int typeId)
        {
            var lots = u.Lib["settings"][block]?["lots"]?.AsArray() ?? new JsonArray();
            int index = UserState.Int(p["lot"]);
            if (index < 0 || index >= lots.Count)
                throw new RpcError(NotFound);
            u.Pay(lots[index]["cost"]?.AsArray());
            u.AddAmount(typeId, UserState.Int(lots[index][amountField]));
            return null;
        }

        /// <summary>One of the box's reward groups, drawn; the box refills a day after its last one.</summary>
        static JsonNode LootBoxOpen(JsonObject p, UserState u)
        {
            int typeId = UserState.Int(p["typeId"]);
            var lib = u.LibFind("lootBox", "typeId", typeId) ?? throw new RpcError(NotFound);
            var box = u.Obj("lootBoxState")["lootBoxList"].AsArray().FirstOrDefault(b => UserState.Int(b["typeId"]) == typeId);
            if (box == null || UserState.Int(box["amount"]) <= 0)
                throw new RpcError(NotEnoughResources);
            var groups = lib["rewards"].AsArray();
            var reward = groups[Rng.Next(groups.Count)]["reward"];
            box["amount"] = UserState.Int(box["amount"]) - 1;
            if (UserState.Int(box["amount"]) == 0)
                box["refillTimestamp"] = u.Now + 86400;
            u.Touch("lootBoxState");
            return Rewarded(u, reward);
        }

        /// <summary>A receipt of the purchasing stand-in gives the pack's rubies.</summary>
        static JsonNode BillingPurchase(JsonObject p, UserState u)
        {
            string storeId = Str(p["storeId"]);
            var pack = u.Lib["billing"].AsArray().FirstOrDefault(b => Str(b["storeId"]) == storeId) ?? throw new RpcError(NotFound);
            if (Str(p["receipt"])?.StartsWith("stand-in:") != true)
                throw new RpcError(BadReceipt);
            u.AddAmount(Rubies, UserState.Int(pack[Bool(pack["multiplied"]) ? "multipliedAmount" : "rewardAmount"]));
            return null;
        }
    }
}
