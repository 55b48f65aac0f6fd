/*
 * Common base for missions: reads id, the main flag and the asset keys from config. Subclasses set
 * Required, and their Offer methods raise Progress.
 */
using utils.SimpleJSON;

namespace coregame.engine.mission
{
    public abstract class MissionEntry
    {
        public readonly string BannerAssetKey;
        public readonly string AssetKey;
        public readonly bool Main;
        public readonly int Id;
        /// <summary>
        /// Starts at 0; Take and Kill missions stop raising it once it reaches Required.
        /// </summary>
        public int Progress;
        public int Required;

        protected MissionEntry(JSONNode config)
        {
            Id = config["id"].AsInt;
            Main = config["isMain"].AsBool;
            AssetKey = config["assetKey"].Value;
            BannerAssetKey = config["bannerAssetKey"].Value;
        }

        public abstract bool IsComplete();
        public abstract MissionType GetMissionType();
    }
}
