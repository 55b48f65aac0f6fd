/*
 * Kinds of library items, one per "type" string that LibraryItem.FromJSON recognises.
 */
namespace library.item
{
    public enum LibraryItemType
    {
        Achievement,
        Bonus,
        Collection,
        Hero,
        HeroItem,
        HeroSkill,
        Mission,
        Quest,
        Refillable,
        Resource,
        Shop,
        Stage,
        StageSlot
    }
}
