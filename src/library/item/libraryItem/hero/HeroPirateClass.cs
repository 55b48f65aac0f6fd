/*
 * Hero class values, with the same three names as HeroEquipType, declared separately.
 */
namespace library.item.libraryItem.hero
{
    public enum HeroPirateClass
    {
        Warrior,
        Range,
        Support
    }
}
