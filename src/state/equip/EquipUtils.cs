using System.Linq;
using state.items;
using ui.x.prop;

namespace state.equip
{
    public static class EquipUtils
    {
        /// <summary>
        /// Set whenever the count of an equipment item changes, so slot markers look again.
        /// </summary>
        public static readonly AVar<bool> EquipmentChanged = new AVar<bool>(false);

        /// <summary>
        /// An open slot (0 to 3) of a hired hero is marked while a spare item of the hero's class
        /// fits it.
        /// </summary>
        public static bool SlotMarker(int slotId, SHero hero, int heroLevel, SHeroItem item)
        {
            if (slotId > 3 || heroLevel <= 0 || item != null)
            {
                return false;
            }

            var heroClass = hero.LibItem.HeroPirateClass.ToString();
            return GameState.ListAll<SHeroItem>().Any(i =>
                i.NumValue.Get() > 0 && i.LibItem.Slot == slotId && i.LibItem.HeroEquipType.ToString() == heroClass);
        }
    }
}
