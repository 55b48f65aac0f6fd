/*
 * This is the base for map items that read a single asset key from their prototype.
 */
using utils.SimpleJSON;

namespace coregame.engine.mapobject.impl {
    public abstract class StaticItem : MapObject {
        public readonly string AssetKey;

        public StaticItem(JSONNode config, JSONNode proto) : base(config, proto) {
            AssetKey = proto["assetKey"].Value;
        }
    }
}
