/*
 * Wraps a bonus library item. Of looks one up by type id and returns null if that id belongs to
 * another item kind.
 */
using library.item.libraryItem;
namespace state.items
{
	public class SBonus : SBaseItem<LibraryItemBonus>
	{
		public SBonus( library.item.libraryItem.LibraryItemBonus libItem ) : base( libItem )
		{
			
		}
		public static state.items.SBonus Of( int typeId )
		{
			return state.GameState.OfTypeId<state.items.SBonus>( typeId );
		}
	}
}
