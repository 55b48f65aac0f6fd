/*
 * Wraps an achievement library item with no behavior beyond SBaseItem's.
 */
using library.item.libraryItem;
namespace state.items
{
	public class SAchievement : SBaseItem<LibraryItemAchievement>
	{

		public SAchievement( library.item.libraryItem.LibraryItemAchievement libItem ) : base( libItem )
		{
			
		}
	}
}
