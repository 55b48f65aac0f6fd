using utils.SimpleJSON;

namespace coregame.engine.support
{
    /// <summary>
    /// A PvP side's player: {"id", "name", "crest"} (crest -1 = none).
    /// </summary>
    public class PlayerInfo
    {
        public readonly int Id;
        public readonly string Name;
        public readonly int Crest;

        public PlayerInfo(JSONNode config)
        {
            Id = config["id"].AsInt;
            Name = config["name"].Value;
            Crest = config["crest"].AsInt;
        }
    }
}
