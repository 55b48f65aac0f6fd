using System.Collections.Generic;
using library.root;
using library.simpleReward;
using library.types;
using utils.SimpleJSON;

namespace library.promo
{
    /// <summary>
    /// A time-limited promotion: its map icon position and art, its shop icon, and how often a day
    /// it may pop up (0 = no limit). PromoType "hidden" keeps it off the map and the shop. Lots are
    /// what it sells, Cost its price; the promo window charges the first cost entry.
    /// </summary>
    public class TemporaryPromoEvent
    {
        public readonly int TypeId;
        public readonly string PromoType;
        public readonly int DailyShowLimit;
        public readonly Coords Position;
        public readonly string MapIconAssetKey;
        public readonly string StoreIconAssetKey;
        public readonly List<SimpleReward> Lots;
        public readonly List<CostItem> Cost;
        public TemporaryPromoEvent(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            PromoType = config["promoType"].Value;
            DailyShowLimit = config["dailyShowLimit"].AsInt;
            Position = new Coords(config["position"]);
            MapIconAssetKey = config["mapIconAssetKey"].Value;
            StoreIconAssetKey = config["storeIconAssetKey"].Value;
            Lots = new List<SimpleReward>();
            foreach (JSONNode lotsItem in config["lots"].AsArray)
            {
                Lots.Add(new SimpleReward(lotsItem));
            }
            Cost = new List<CostItem>();
            foreach (JSONNode costItem in config["cost"].AsArray)
            {
                Cost.Add(new CostItem(costItem));
            }
        }
    }
}
