/*
 * Reads one shop lot from its config: the id, the display order, and the reward and cost lists.
 * Each list is built entry by entry from its JSON array, in array order. Only the lists are filled
 * here, and nothing reorders lots by Order.
 */
using System.Collections.Generic;
using library.root;
using library.simpleReward;
using utils.SimpleJSON;

namespace library.userShopItem
{
    /// <summary>
    /// A shop lot: the reward it sells and its price. The shop shows and charges only the first
    /// entry of each list.
    /// </summary>
    public class UserShopItem
    {
        public readonly int Id;
        public readonly int Order;
        public readonly List<SimpleReward> Reward;
        public readonly List<CostItem> Cost;
        public UserShopItem(JSONNode config) {
            Id = config["id"].AsInt;
            Order = config["order"].AsInt;
            // Rewards are kept in config order, so index 0 of this list is the first entry of the
            // config's "reward" array.
            Reward = new List<SimpleReward>();
            JSONArray rewardArray = config["reward"].AsArray;
            foreach (JSONNode rewardItem in rewardArray)
            {
                SimpleReward parser_reward = new SimpleReward(rewardItem);
                if (parser_reward != null) {
                    Reward.Add(parser_reward);
                }
            }
            // Costs are kept in the same order as the config's "cost" array.
            Cost = new List<CostItem>();
            JSONArray costArray = config["cost"].AsArray;
            foreach (JSONNode costItem in costArray)
            {
                CostItem parser_cost = new CostItem(costItem);
                if (parser_cost != null) {
                    Cost.Add(parser_cost);
                }
            }
        }
    }
}
