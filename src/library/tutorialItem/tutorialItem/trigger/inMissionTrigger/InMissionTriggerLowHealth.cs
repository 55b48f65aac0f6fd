using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// Fires when the hero's health falls to TriggerThreshold or below while its maximum health is
    /// at least RequiredCap.
    /// </summary>
    public class InMissionTriggerLowHealth : InMissionTrigger
    {
        public readonly int TriggerThreshold;
        public readonly int RequiredCap;
        public InMissionTriggerLowHealth(JSONNode config) : base(config) {
            TriggerThreshold = config["triggerThreshold"].AsInt;
            RequiredCap = config["requiredCap"].AsInt;
        }
    }
}
