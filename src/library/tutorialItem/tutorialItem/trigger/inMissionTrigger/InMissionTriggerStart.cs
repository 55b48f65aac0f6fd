using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// Fires when the mission starts.
    /// </summary>
    public class InMissionTriggerStart : InMissionTrigger
    {
        public InMissionTriggerStart(JSONNode config) : base(config) {
        }
    }
}
