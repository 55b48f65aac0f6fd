using System;
using library.root.billingItem;
using utils.SimpleJSON;

namespace library.root
{
    /// <summary>
    /// A ruby pack sold for real money: its label, bonus percent and art, and the rubies it gives
    /// (MultipliedAmount instead of RewardAmount while Multiplied); the store's id of it, and its
    /// price and currency there.
    /// </summary>
    public class BillingItem
    {
        public readonly BillingItemMarker EnumMarker;
        public readonly int Bonus;
        public readonly string AssetKey;
        public readonly bool Multiplied;
        public readonly int RewardAmount;
        public readonly int MultipliedAmount;
        public readonly string StoreId;
        public readonly decimal Price;
        public readonly string Currency;
        public BillingItem(JSONNode config) {
            Enum.TryParse(config["enumMarker"].Value, true, out EnumMarker);
            Bonus = config["bonus"].AsInt;
            AssetKey = config["assetKey"].Value;
            Multiplied = config["multiplied"].AsBool;
            RewardAmount = config["rewardAmount"].AsInt;
            MultipliedAmount = config["multipliedAmount"].AsInt;
            StoreId = config["storeId"].Value;
            Price = (decimal) config["price"].AsDouble;
            Currency = config["currency"].Value;
        }
    }
}
