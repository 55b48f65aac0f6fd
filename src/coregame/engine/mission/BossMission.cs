/*
 * Boss mission whose Required is the configured total HP. It never reports itself complete, so
 * MissionManager's completion count never includes it.
 */
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public class BossMission : MissionEntry
    {
        public BossMission(JSONNode config) : base(config)
        {
            Required = config["totalHp"].AsInt;
        }

        public override bool IsComplete()
        {
            return false;
        }

        public override MissionType GetMissionType()
        {
            return MissionType.Boss;
        }
    }
}
