/*
 * Reads a mission entry: after the common item fields, it takes the stage id, repeatable,
 * requirements and map position, then parses the goals and rewards arrays element by element into
 * lists kept in JSON order.
 */
using System.Collections.Generic;
using library.item.libraryItem.missionGoals;
using library.rangedReward;
using library.requirements;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A mission at X, Y on the map of stage StageId, open while Requirements are met, with the
    /// goals its preview header shows and the rewards it can give.
    /// </summary>
    public class LibraryItemMission : LibraryItem
    {
        public readonly int StageId;
        public readonly int Repeatable;
        public readonly Requirements Requirements;
        public readonly int X;
        public readonly int Y;
        public readonly List<MissionGoal> Goals;
        public readonly List<RangedReward> Rewards;
        /// <summary>
        /// Runs after the base constructor, so TypeId and AssetKey are already set when these
        /// fields are read.
        /// </summary>
        public LibraryItemMission(JSONNode config) : base(config) {
            StageId = config["stageId"].AsInt;
            // Kept as the raw integer from "repeatable"; the parser gives it no further meaning.
            Repeatable = config["repeatable"].AsInt;
            // Requirements receives the nested "requirements" node whole and parses it itself.
            Requirements = new Requirements(config["requirements"]);
            X = config["x"].AsInt;
            Y = config["y"].AsInt;
            Goals = new List<MissionGoal>();
            JSONArray goalsArray = config["goals"].AsArray;
            foreach (JSONNode goalsItem in goalsArray)
            {
                MissionGoal parser_goals = new MissionGoal(goalsItem);
                if (parser_goals != null) {
                    Goals.Add(parser_goals);
                }
            }
            // Rewards get the same element-by-element parsing as goals, with each element becoming
            // one RangedReward.
            Rewards = new List<RangedReward>();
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
            return LibraryItemType.Mission;
        }
    }
}
