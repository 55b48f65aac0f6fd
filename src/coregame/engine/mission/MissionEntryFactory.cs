/*
 * Picks the mission subclass from the config's "type" string, matched case-insensitively against
 * MissionType names. A name that Enum.Parse does not recognise throws ArgumentException. A parsed
 * type without a case here throws ArgumentOutOfRangeException.
 */
using System;
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public static class MissionEntryFactory
    {
        public static MissionEntry FromJson(JSONNode config)
        {
            var type = (MissionType) Enum.Parse(typeof(MissionType), config["type"].Value, true);
            switch (type)
            {
                case MissionType.Take:
                    return new TakeMission(config);
                case MissionType.Kill:
                    return new KillMission(config);
                case MissionType.Boss:
                    return new BossMission(config);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
