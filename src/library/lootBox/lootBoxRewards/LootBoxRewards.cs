using System.Collections.Generic;
using library.simpleReward;
using utils.SimpleJSON;

namespace library.lootBox.lootBoxRewards
{
    /// <summary>
    /// One reward group of a lootbox. The preview lists the distinct items of all groups.
    /// </summary>
    public class LootBoxRewards
    {
        public readonly List<SimpleReward> Reward;
        public LootBoxRewards(JSONNode config) {
            Reward = new List<SimpleReward>();
            JSONArray rewardArray = config["reward"].AsArray;
            foreach (JSONNode rewardItem in rewardArray)
            {
                SimpleReward parser_reward = new SimpleReward(rewardItem);
                if (parser_reward != null) {
                    Reward.Add(parser_reward);
                }
            }
        }
    }
}
