using utils.SimpleJSON;
using library.tutorialItem.tutorialItem.trigger;

namespace library.tutorialItem.tutorialItem
{
    /// <summary>
    /// A scenario played on the map after a won mission.
    /// </summary>
    public class TutorialItemAfterMission : TutorialItem
    {
        public readonly AfterMissionTrigger Trigger;
        public TutorialItemAfterMission(JSONNode config) : base(config) {
            Trigger = new AfterMissionTrigger(config["trigger"]);
        }

        public override TutorialItemType GetTutorialItemType()
        {
            return TutorialItemType.AfterMission;
        }
    }
}
