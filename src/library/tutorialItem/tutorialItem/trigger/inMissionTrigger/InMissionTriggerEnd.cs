using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// Fires when the mission ends.
    /// </summary>
    public class InMissionTriggerEnd : InMissionTrigger
    {
        public InMissionTriggerEnd(JSONNode config) : base(config) {
        }
    }
}
