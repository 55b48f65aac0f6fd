using state.items;

namespace state.equip
{
    /// <summary>
    /// One row of the forge's item list, as ForgeState fills it.
    /// </summary>
    public class ForgeListEntry
    {
        public SHeroItem Item;
        public string FrameAssetKey;
        public string ItemAssetKey;
        public string StarsAssetKey;
        public int Amount;
        public bool Equipped;
        public bool Mark;
        public bool Inactive;
    }
}
