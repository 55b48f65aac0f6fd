using System.Collections.Generic;
using library.item.libraryItem.missionGoals;
using library.requirements;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A mission at X, Y on the map of stage StageId, open while Requirements are met, with the
    /// goals its preview header shows.
    /// </summary>
    public class LibraryItemMission : LibraryItem
    {
        public readonly int StageId;
        public readonly int Repeatable;
        public readonly Requirements Requirements;
        public readonly int X;
        public readonly int Y;
        public readonly List<MissionGoal> Goals;
        public LibraryItemMission(JSONNode config) : base(config) {
            StageId = config["stageId"].AsInt;
            Repeatable = config["repeatable"].AsInt;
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
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Mission;
        }
    }
}
