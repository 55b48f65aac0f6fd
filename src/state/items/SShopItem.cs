/*
 * An empty shop item whose state comes entirely from its base class.
 */
using library.item.libraryItem;

namespace state.items
{
    public class SShopItem : SBaseItem<LibraryItemShop>
    {
        public SShopItem(LibraryItemShop libItem) : base(libItem)
        {
        }
    
    }
}
