using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItemActions.tutorialItemActions
{
    /// <summary>
    /// Ends the mission from the scenario.
    /// </summary>
    public class TutorialItemActionsEndMission : TutorialItemActions
    {
        public TutorialItemActionsEndMission(JSONNode config) : base(config) {
        }
    }
}
