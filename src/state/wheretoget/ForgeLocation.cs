using state.assetkey;
using state.items;
using system.localization;
using ui.managers;

namespace state.wheretoget
{
    /// <summary>
    /// An equipment item can be forged from a pair of the level below; the button opens the forge
    /// with such a pair picked.
    /// </summary>
    public class ForgeLocation : ItemLocation
    {
        private readonly SHeroItem _item;

        public ForgeLocation(SHeroItem item)
        {
            _item = item;
        }

        public override ui.x.iface.IObj Content()
        {
            return Row(_item.AssetKey(AssetSize.Small), _item.Name(), L.Btn.Equip.Forge, () =>
            {
                MWindow.PopAll();
                MWindow.Forge(_item);
            });
        }
    }
}
