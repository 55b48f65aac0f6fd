/*
 * Builds a lootbox from its JSON config. It reads the type id and art key, then turns each entry
 * of the "rewards" array into one reward group, kept in array order.
 */
using System.Collections.Generic;
using library.lootBox.lootBoxRewards;
using utils.SimpleJSON;

namespace library.lootBox
{
    /// <summary>
    /// A lootbox: its art and the reward groups it draws from.
    /// </summary>
    public class LootBox
    {
        public readonly int TypeId;
        public readonly string AssetKey;
        public readonly List<LootBoxRewards> Rewards;
        public LootBox(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            AssetKey = config["assetKey"].Value;
            Rewards = new List<LootBoxRewards>();
            // Each element of "rewards" is itself an object holding its own "reward" list, which
            // LootBoxRewards parses.
            JSONArray rewardsArray = config["rewards"].AsArray;
            foreach (JSONNode rewardsItem in rewardsArray)
            {
                LootBoxRewards parser_rewards = new LootBoxRewards(rewardsItem);
                if (parser_rewards != null) {
                    Rewards.Add(parser_rewards);
                }
            }
        }
    }
}
