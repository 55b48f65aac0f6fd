/*
 * Equipment classes, named like HeroPirateClass but a distinct enum type.
 */
namespace library.item.libraryItem.heroItem
{
    public enum HeroEquipType
    {
        Warrior,
        Range,
        Support
    }
}
