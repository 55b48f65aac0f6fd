using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem
{
    /// <summary>
    /// A scenario played after a lost mission.
    /// </summary>
    public class TutorialItemAfterMissionLose : TutorialItem
    {
        public TutorialItemAfterMissionLose(JSONNode config) : base(config) {
        }

        public override TutorialItemType GetTutorialItemType()
        {
            return TutorialItemType.AfterMissionLose;
        }
    }
}
