using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// Fires when the map object Id dies or is taken.
    /// </summary>
    public class InMissionTriggerDeath : InMissionTrigger
    {
        public readonly int Id;
        public InMissionTriggerDeath(JSONNode config) : base(config) {
            Id = config["id"].AsInt;
        }
    }
}
