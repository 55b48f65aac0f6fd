/*
 * Holds one equipment slot of a hero for display: asset keys for frame, background and foreground,
 * the equipped item and a marker flag. Update swaps the equipped item, keeps the item's hero
 * records in step and repoints the asset keys.
 */
using api.R;
using ui.x.prop;
using state.items;
using state.assetkey;

namespace state.equip
{
    public class HeroSlotState
    {
        public AVar<string> FrameAssetKey;
        public AVar<string> BgAssetKey;
        public AVar<string> FgAssetKey;
        public Prop<bool> Marker;
        public AVar<SHeroItem> Item;

        public HeroSlotState(SHero hero, int slotId)
        {
            FrameAssetKey = new AVar<string>("ui.equipment.frame.empty");
            // Slot ids above 3 start with the lock placeholders, lower ones with the empty-slot
            // circle and plus.
            BgAssetKey = new AVar<string>(slotId > 3
                ? "ui.shade.white00"
                : "ui.equipment.ui.circle");
            FgAssetKey = new AVar<string>(slotId > 3
                ? "ui.lock.normal"
                : "ui.equipment.ui.plus");
            Item = new AVar<SHeroItem>(null);
            // The marker is computed by EquipUtils.SlotMarker from this slot id, the hero, its
            // level and the item, built on EquipmentChanged, Item and the hero's level value.
            Marker = AFunc<bool>.Of(EquipUtils.EquipmentChanged, Item, hero.Level.NumValue,
                (c, item, lvl) => EquipUtils.SlotMarker(slotId, hero, lvl, item));
        }

        public void Update(int typeId, int heroId)
        {
            // The previous item is released from this hero before the new one is set, so a swap
            // does not leave the hero recorded on the old item.
            if (Item.Get() != null)
            {
                Item.Get().UnequipHero(heroId);
            }

            // Type id 0 empties the slot; an emptied slot gets the circle and plus keys whatever
            // its slot id.
            if (typeId == 0)
            {
                Item.Set(null);
            }
            else
            {
                var item = GameState.OfTypeId<SHeroItem>(typeId);
                Item.Set(item);
                item.EquipHero(heroId);
            }

            var equipped = Item.Get();
            FrameAssetKey.Set(equipped == null ? "ui.equipment.frame.empty" : equipped.BackAssetKey(AssetSize.Normal));
            BgAssetKey.Set(equipped == null ? "ui.equipment.ui.circle" : equipped.AssetKey(AssetSize.Normal));
            FgAssetKey.Set(equipped == null ? "ui.equipment.ui.plus" : equipped.StarsAssetKey(AssetSize.Normal));
        }
    }
}
