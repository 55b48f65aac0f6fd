using utils.SimpleJSON;
using library.requirements;

namespace library.tutorialItem.tutorialItem.trigger
{
    /// <summary>
    /// The mission whose victory starts the scenario (0 = any) and the requirements it checks.
    /// </summary>
    public class AfterMissionTrigger
    {
        public readonly int MissionId;
        public readonly Requirements Requirements;
        public AfterMissionTrigger(JSONNode config) {
            MissionId = config["missionId"].AsInt;
            Requirements = new Requirements(config["requirements"]);
        }
    }
}
