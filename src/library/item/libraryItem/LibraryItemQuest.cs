/*
 * Reads a quest entry: the common item fields plus a rewards list.
 */
using System.Collections.Generic;
using library.rangedReward;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A quest and the rewards it pays on completion.
    /// </summary>
    public class LibraryItemQuest : LibraryItem
    {
        public readonly List<RangedReward> Rewards;
        public LibraryItemQuest(JSONNode config) : base(config) {
            Rewards = new List<RangedReward>();
            // Each element of the rewards array becomes one RangedReward, in array order; an empty
            // array leaves Rewards empty but not null.
            JSONArray rewardsArray = config["rewards"].AsArray;
            foreach (JSONNode rewardsItem in rewardsArray)
            {
                RangedReward parser_rewards = new RangedReward(rewardsItem);
                if (parser_rewards != null) {
                    Rewards.Add(parser_rewards);
                }
            }
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Quest;
        }
    }
}
