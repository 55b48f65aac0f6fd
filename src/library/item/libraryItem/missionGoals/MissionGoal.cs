using utils.SimpleJSON;

namespace library.item.libraryItem.missionGoals
{
    /// <summary>
    /// One mission goal: Amount of the thing shown by AssetKey, on the BannerAssetKey banner.
    /// </summary>
    public class MissionGoal
    {
        public readonly int Amount;
        public readonly string AssetKey;
        public readonly string BannerAssetKey;
        public MissionGoal(JSONNode config) {
            Amount = config["amount"].AsInt;
            AssetKey = config["assetKey"].Value;
            BannerAssetKey = config["bannerAssetKey"].Value;
        }
    }
}
