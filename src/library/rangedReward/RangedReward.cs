using utils.SimpleJSON;

namespace library.rangedReward
{
    /// <summary>
    /// A reward of item TypeId whose amount varies; Max is the most it can give.
    /// </summary>
    public class RangedReward
    {
        public readonly int TypeId;
        public readonly int Max;
        public RangedReward(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            Max = config["max"].AsInt;
        }
    }
}
