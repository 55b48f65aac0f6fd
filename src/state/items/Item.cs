/*
 * Base for every state item. It holds the item's type id, an observable numeric value and a
 * formatted view of that value, and it takes the localized name and description from the type id.
 * Subclasses supply asset keys and may replace how the value is created and formatted.
 */
using System.Collections.Generic;
using library.item;
using library.item.libraryItem;
using state.assetkey;
using state.reject;
using state.wheretoget;
using system.localization;
using ui.x.prop;
using utils.SimpleJSON;
namespace state.items
{
	public abstract class Item
	{
		public int TypeId;
		public readonly ui.x.prop.AAttr<int> NumValue;
		public readonly ui.x.prop.Prop<system.localization.L> ValueFormatted;
		public abstract string AssetKey( AssetSize size );
		/// <summary>
		/// CreateValue and FormatValue are virtual calls made before any subclass constructor body
		/// runs. Overrides therefore cannot rely on subclass fields, and TypeId is still 0 at this
		/// point.
		/// </summary>
		protected Item()
		{
			this.NumValue = this.CreateValue();
			this.ValueFormatted = this.FormatValue( this.NumValue );
		}
		public virtual system.localization.L Name()
		{
			return L.Item.Name( this.TypeId );
		}
		public virtual system.localization.L Description()
		{
			return L.Item.Description( this.TypeId );
		}
		public virtual System.Collections.Generic.List<state.wheretoget.ItemLocation> WhereToGet( state.reject.RejectEntry requirement )
		{
			return new System.Collections.Generic.List<state.wheretoget.ItemLocation>();
		}
		protected virtual ui.x.prop.AAttr<int> CreateValue()
		{
			return new ui.x.prop.AAttr<int>( 0 );
		}
		public virtual ui.x.prop.Prop<L> FormatValue( ui.x.prop.Prop<int> source )
		{
			return ui.x.prop.Ext.CastToT( source );
		}
	}
}
