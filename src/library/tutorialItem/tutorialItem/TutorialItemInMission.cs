using utils.SimpleJSON;
using library.tutorialItem.tutorialItem.trigger.inMissionTrigger;

namespace library.tutorialItem.tutorialItem
{
    /// <summary>
    /// A scenario played inside a mission when its trigger fires.
    /// </summary>
    public class TutorialItemInMission : TutorialItem
    {
        public readonly InMissionTrigger Trigger;
        public TutorialItemInMission(JSONNode config) : base(config) {
            Trigger = InMissionTrigger.FromJSON(config["trigger"]);
        }

        public override TutorialItemType GetTutorialItemType()
        {
            return TutorialItemType.InMission;
        }
    }
}
