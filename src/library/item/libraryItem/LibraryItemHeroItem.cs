/*
 * Builds a piece of equipment from its JSON config. After the base class reads the shared fields,
 * the wearer's class is parsed first, then the plain numbers, then the bonus list in array order.
 */
using System;
using System.Collections.Generic;
using library.item.libraryItem.heroItem;
using library.item.libraryItem.heroItemBonusList;
using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A piece of hero equipment: the class that wears it, its slot (0 weapon, 1 chest, 2 head,
    /// 3 feet), craft group, level, art variant and bonuses. An unknown class name throws.
    /// </summary>
    public class LibraryItemHeroItem : LibraryItem
    {
        public readonly HeroEquipType HeroEquipType;
        public readonly int Slot;
        public readonly int CraftGroup;
        public readonly int Level;
        public readonly int VariantId;
        public readonly List<HeroItemBonus> BonusList;
        public LibraryItemHeroItem(JSONNode config) : base(config) {
            // The name is matched to HeroEquipType ignoring case, and an unknown name throws
            // before any other field of this item is set.
            HeroEquipType = (HeroEquipType) Enum.Parse(typeof(HeroEquipType), config["heroEquipType"].Value, true);
            Slot = config["slot"].AsInt;
            CraftGroup = config["craftGroup"].AsInt;
            Level = config["level"].AsInt;
            VariantId = config["variantId"].AsInt;
            BonusList = new List<HeroItemBonus>();
            // Each entry becomes a HeroItemBonus, and two entries with the same Id are both kept
            // rather than merged.
            JSONArray bonusListArray = config["bonusList"].AsArray;
            foreach (JSONNode bonusListItem in bonusListArray)
            {
                HeroItemBonus parser_bonusList = new HeroItemBonus(bonusListItem);
                if (parser_bonusList != null) {
                    BonusList.Add(parser_bonusList);
                }
            }
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.HeroItem;
        }
    }
}
