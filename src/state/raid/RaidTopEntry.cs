/*
 * Parses one raid leaderboard row from JSON into plain fields. RaidItem sorts these rows by Place.
 */
using ui.layout.windows.clans;
using utils.SimpleJSON;

namespace state.raid
{
    public class RaidTopEntry
    {
        public int Place;
        public int UserId;
        public int Damage;
        public int Level;
        public string Name;
        public long Crest;

        public RaidTopEntry(JSONNode config)
        {
            Place = config["place"].AsInt;
            UserId = config["userId"].AsInt;
            Damage = config["damage"].AsInt;
            Level = config["level"].AsInt;
            Name = config["name"].Value;
            // CrestUtils.Parse turns the emblem node into the long Crest value.
            Crest = CrestUtils.Parse(config["emblem"]);
        }
    }
}
