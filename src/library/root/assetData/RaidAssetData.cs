using utils.SimpleJSON;

namespace library.root.assetData
{
    /// <summary>
    /// Art of a raid boss; Main is the picture in its window.
    /// </summary>
    public class RaidAssetData
    {
        public readonly string Main;
        public RaidAssetData(JSONNode config) {
            Main = config["main"].Value;
        }
    }
}
