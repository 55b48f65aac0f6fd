using utils.SimpleJSON;

namespace library.requirements.sub.reqAmount
{
    /// <summary>
    /// How much of item TypeId a requirement needs. The JSON "type" ("fixed", "interval") picks
    /// the subclass.
    /// </summary>
    public abstract class ReqAmount
    {
        public readonly int TypeId;
        protected ReqAmount(JSONNode config) {
            TypeId = config["typeId"].AsInt;
        }

        public abstract ReqAmountType GetReqAmountType();

        /// <summary>
        /// An unknown type gives null.
        /// </summary>
        public static ReqAmount FromJSON(JSONNode config)
        {
            switch (config["type"].Value)
            {
                case "fixed":
                    return new ReqAmountFixed(config);
                case "interval":
                    return new ReqAmountInterval(config);
                default:
                    return null;
            }
        }
    }
}
