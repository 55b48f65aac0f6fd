using utils.SimpleJSON;

namespace library.tutorialItem.tutorialItem.trigger.inMissionTrigger
{
    /// <summary>
    /// When an in-mission scenario fires: the mission (0 = any), an optional skill the mission must
    /// have (SkillTypeId, 0 = none), and the event that the JSON "type" names ("start", "end",
    /// "lowHealth", "tile", "death").
    /// </summary>
    public abstract class InMissionTrigger
    {
        public readonly int MissionId;
        public readonly int SkillTypeId;
        protected InMissionTrigger(JSONNode config) {
            MissionId = config["missionId"].AsInt;
            SkillTypeId = config["skillTypeId"].AsInt;
        }

        /// <summary>
        /// An unknown type gives null.
        /// </summary>
        public static InMissionTrigger FromJSON(JSONNode config)
        {
            switch (config["type"].Value)
            {
                case "start":
                    return new InMissionTriggerStart(config);
                case "end":
                    return new InMissionTriggerEnd(config);
                case "lowHealth":
                    return new InMissionTriggerLowHealth(config);
                case "tile":
                    return new InMissionTriggerTile(config);
                case "death":
                    return new InMissionTriggerDeath(config);
                default:
                    return null;
            }
        }
    }
}
