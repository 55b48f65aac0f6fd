using utils.SimpleJSON;

namespace api.R
{
    /// <summary>
    /// One reward or result line of a server reply: an item and how many.
    /// </summary>
    public class RewardItem
    {
        public readonly int TypeId;
        public readonly int Amount;

        public RewardItem(JSONNode config)
        {
            TypeId = config["typeId"].AsInt;
            Amount = config["amount"].AsInt;
        }
    }
}
