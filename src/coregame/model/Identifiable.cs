using utils.SimpleJSON;

namespace coregame.model
{
    /// <summary>
    /// Gives each map object its Id: the config's "id", or for objects made during play (or
    /// without an "id") a fresh one counted up from 1000000, clear of the ids configs use.
    /// </summary>
    public abstract class Identifiable
    {
        private static int _nextId = 1000000;

        public readonly int Id;

        protected Identifiable(JSONNode config)
        {
            Id = config != null && config["id"] != null ? config["id"].AsInt : ++_nextId;
        }

        protected Identifiable()
        {
            Id = ++_nextId;
        }
    }
}
