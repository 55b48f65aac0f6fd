using System.Collections.Generic;
using utils.SimpleJSON;
using library.tutorialItem.tutorialItem;
using library.tutorialItem.tutorialItemActions;
using library.tutorialItem.tutorialItemSplit;

namespace library.tutorialItem
{
    /// <summary>
    /// A tutorial scenario: its steps, whether it may run again, and the split groups it is shown
    /// to. The JSON "type" ("inMission", "afterMission", "afterMissionLose") picks the subclass,
    /// which adds the trigger.
    /// </summary>
    public abstract class TutorialItem
    {
        public readonly int ScenarioId;
        public readonly bool Repeatable;
        public readonly TutorialItemSplit Split;
        public readonly List<TutorialItemActions> Actions;
        protected TutorialItem(JSONNode config) {
            ScenarioId = config["scenarioId"].AsInt;
            Repeatable = config["repeatable"].AsBool;
            Split = new TutorialItemSplit(config["split"]);
            Actions = new List<TutorialItemActions>();
            JSONArray actionsArray = config["actions"].AsArray;
            foreach (JSONNode actionsItem in actionsArray)
            {
                TutorialItemActions parser_actions = TutorialItemActions.FromJSON(actionsItem);
                if (parser_actions != null) {
                    Actions.Add(parser_actions);
                }
            }
        }

        public abstract TutorialItemType GetTutorialItemType();

        /// <summary>
        /// An unknown type gives null, and LibRoot drops that entry.
        /// </summary>
        public static TutorialItem FromJSON(JSONNode config)
        {
            switch (config["type"].Value)
            {
                case "inMission":
                    return new TutorialItemInMission(config);
                case "afterMission":
                    return new TutorialItemAfterMission(config);
                case "afterMissionLose":
                    return new TutorialItemAfterMissionLose(config);
                default:
                    return null;
            }
        }
    }
}
