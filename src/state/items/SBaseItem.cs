/*
 * Adds no-op InitLibItem and UpdateFromJson hooks, which GameState calls through the non-generic
 * type. A generic layer keeps the library item and copies its TypeId.
 */
using library.item;
using state.assetkey;
using utils.SimpleJSON;
namespace state.items
{
	public abstract class SBaseItem : Item
	{
		protected SBaseItem()
		{
		}
		public virtual void InitLibItem()
		{
		}
		public virtual void UpdateFromJson( JSONNode node )
		{
		}
	}
	public abstract class SBaseItem<T> : SBaseItem where T:LibraryItem
	{
		public readonly T LibItem;
		protected SBaseItem( T libItem )
		{
			this.LibItem = libItem;
			this.TypeId = libItem.TypeId;
		}
		public override string AssetKey( AssetSize size )
		{
			// Joins the library asset key and the size suffix with a dot.
			return this.LibItem.AssetKey + "." + size.Suffix;
		}
	}
}
