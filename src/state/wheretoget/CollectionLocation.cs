using state.assetkey;
using state.items;
using system.localization;
using ui.managers;

namespace state.wheretoget
{
    /// <summary>
    /// A collection level; the button goes to the village, where collections are raised.
    /// </summary>
    public class CollectionLocation : ItemLocation
    {
        private readonly SCollection _collection;

        public CollectionLocation(SCollection collection, int level)
        {
            _collection = collection;
        }

        public override ui.x.iface.IObj Content()
        {
            return Row(_collection.AssetKey(AssetSize.Tiny), _collection.Name(), L.Btn.Getres.Collection, () =>
            {
                MWindow.PopAll();
                MMain.Village();
            });
        }
    }
}
