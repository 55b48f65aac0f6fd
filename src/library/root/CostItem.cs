using utils.SimpleJSON;

namespace library.root
{
    /// <summary>
    /// Amount of item TypeId, charged (or, in arena shop lots, granted).
    /// </summary>
    public class CostItem
    {
        public readonly int TypeId;
        public readonly int Amount;
        public CostItem(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            Amount = config["amount"].AsInt;
        }
    }
}
