using utils.SimpleJSON;

namespace library.item.libraryItem
{
    /// <summary>
    /// A shop item; it carries only the common item fields.
    /// </summary>
    public class LibraryItemShop : LibraryItem
    {
        public LibraryItemShop(JSONNode config) : base(config) {
        }

        public override LibraryItemType GetLibraryItemType()
        {
            return LibraryItemType.Shop;
        }
    }
}
