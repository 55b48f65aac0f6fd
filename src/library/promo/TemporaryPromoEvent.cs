using library.types;
using utils.SimpleJSON;

namespace library.promo
{
    /// <summary>
    /// A time-limited promotion: its map icon position and art, its shop icon, and how often a day
    /// it may pop up (0 = no limit). PromoType "hidden" keeps it off the map and the shop.
    /// </summary>
    public class TemporaryPromoEvent
    {
        public readonly int TypeId;
        public readonly string PromoType;
        public readonly int DailyShowLimit;
        public readonly Coords Position;
        public readonly string MapIconAssetKey;
        public readonly string StoreIconAssetKey;
        public TemporaryPromoEvent(JSONNode config) {
            TypeId = config["typeId"].AsInt;
            PromoType = config["promoType"].Value;
            DailyShowLimit = config["dailyShowLimit"].AsInt;
            Position = new Coords(config["position"]);
            MapIconAssetKey = config["mapIconAssetKey"].Value;
            StoreIconAssetKey = config["storeIconAssetKey"].Value;
        }
    }
}
