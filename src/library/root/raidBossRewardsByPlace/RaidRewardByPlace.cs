/*
 * Parses one reward row of a raid boss: a Min and Max integer pair, an asset key string, and a
 * list of SimpleReward entries built from the "rewards" array in JSON order. Min and Max are
 * stored as read, with no ordering applied between them.
 */
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
using library.simpleReward;

namespace library.root.raidBossRewardsByPlace
{
    public class RaidRewardByPlace
    {
        public readonly int Min;
        public readonly int Max;
        public readonly string AssetKey;
        public readonly List<SimpleReward> Rewards;
        public RaidRewardByPlace(JSONNode config) {
            Min = config["min"].AsInt;
            Max = config["max"].AsInt;
            AssetKey = config["assetKey"].Value;
            Rewards = new List<SimpleReward>();
            JSONArray rewardsArray = config["rewards"].AsArray;
            foreach (JSONNode rewardsItem in rewardsArray)
            {
                SimpleReward parser_rewards = new SimpleReward(rewardsItem);
                if (parser_rewards != null) {
                    Rewards.Add(parser_rewards);
                }
            }
        }
    }
}
