using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A bonus (stat) that heroes, items and collections add to; its id is its TypeId.
    /// </summary>
    public class LibraryItemBonus : LibraryItem
    {
        public LibraryItemBonus(JSONNode config) : base(config) {
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Bonus;
        }
    }
}
