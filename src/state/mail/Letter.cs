/*
 * Base for mailbox entries: the constructor stores the "id" string, subclasses set Ts, and Parse
 * picks the subclass from the "type" field.
 */
using ui.x.iface;
using utils.SimpleJSON;

namespace state.mail {
    public abstract class Letter {
        public readonly string Id;
        public int Ts;

        public abstract int SortOrder();

        public abstract bool Marker();
        public abstract IObj Draw();

        protected Letter(JSONNode config) {
            Id = config["id"].Value;
        }

        /// <summary>
        /// Any type value not listed yields null rather than throwing, and Mail filters those nulls
        /// out.
        /// </summary>
        public static Letter Parse(JSONNode config) {
            switch (config["type"].Value) {
                case "invitation":
                    return new ClanRequest(config);
                case "raidBoss.killed":
                    return new RaidBossKilled(config);
                case "raidBoss.expired":
                    return new RaidBossExpired(config);
                default:
                    return null;
            }
        }
    }
}
