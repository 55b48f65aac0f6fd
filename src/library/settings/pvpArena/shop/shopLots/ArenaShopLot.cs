/*
 * Parses one arena shop lot: id, limit, order, a single integer Cost and a Rewards list. Unlike
 * the cost fields elsewhere in these settings, Cost is a plain int. Rewards uses CostItem as its
 * element type, one per element of the "rewards" array.
 */
using library.root;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.pvpArena.shop.shopLots
{
    public class ArenaShopLot
    {
        public readonly int Id;
        public readonly int Limit;
        public readonly int Order;
        public readonly int Cost;
        public readonly List<CostItem> Rewards;
        public ArenaShopLot(JSONNode config) {
            Id = config["id"].AsInt;
            Limit = config["limit"].AsInt;
            Order = config["order"].AsInt;
            Cost = config["cost"].AsInt;
            Rewards = new List<CostItem>();
            JSONArray rewardsArray = config["rewards"].AsArray;
            foreach (JSONNode rewardsItem in rewardsArray)
            {
                CostItem parser_rewards = new CostItem(rewardsItem);
                if (parser_rewards != null) {
                    Rewards.Add(parser_rewards);
                }
            }
        }
    }
}
