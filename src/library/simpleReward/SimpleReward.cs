using utils.SimpleJSON;

namespace library.simpleReward
{
    /// <summary>
    /// A reward of Amount of item TypeId.
    /// </summary>
    public class SimpleReward
    {
        public readonly int TypeId;
        public readonly int Amount;
        public SimpleReward(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            Amount = config["amount"].AsInt;
        }
    }
}
