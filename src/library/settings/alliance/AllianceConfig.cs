/*
 * Holds the alliance members limit and a daily help configuration; the daily help part is parsed
 * by AllianceDailyHelpConfig from the nested "dailyHelp" object.
 */
using library.settings.alliance.dailyHelp;
using UnityEngine;
using utils.SimpleJSON;

namespace library.settings.alliance
{
    public class AllianceConfig
    {
        public readonly int MembersLimit;
        public readonly AllianceDailyHelpConfig DailyHelp;
        public AllianceConfig(JSONNode config) {
            MembersLimit = config["membersLimit"].AsInt;
            DailyHelp = new AllianceDailyHelpConfig(config["dailyHelp"]);
        }
    }
}
