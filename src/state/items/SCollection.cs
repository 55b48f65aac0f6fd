/*
 * Tracks a collection's level from server updates. Once library data is linked, it derives from
 * that level the current and next level's bonuses and a level-specific large asset key.
 * InitLibItem must run after all bonus items exist and before these derived properties or
 * CurrentShipMenuItems are used. The static helpers filter collections by the ship's level and
 * total the current bonuses across all collections.
 */
using System.Collections.Generic;
using System.Linq;
using library.item.libraryItem.collectionLevels;
using state.assetkey;
using state.reject;
using state.utils;
using state.wheretoget;
using system.stat;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;
namespace state.items
{
	public class SCollection : SBaseItem<library.item.libraryItem.LibraryItemCollection>
	{
		public ui.x.prop.Prop<string> AssetKeyLarge;
		public int MaxLevel;
		public ui.x.prop.Prop<System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>> CurLevelBonuses;
		public state.utils.Upgradable<library.item.libraryItem.collectionLevels.CollectionLevel> LevelInfo;
		public ui.x.prop.Prop<System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>> NextLevelBonuses;
		public SCollection( library.item.libraryItem.LibraryItemCollection libItem ) : base( libItem )
		{
		}
		public override void UpdateFromJson( JSONNode item )
		{
			// A level increase, say 2 to 3, reports a completion stat with level 3; an unchanged
			// or lower level reports nothing.
			int oldLevel = this.NumValue.Get();
			this.NumValue.Set( item["level"] );
			if ( oldLevel < this.NumValue.Get() )
			{
				StatEvents.Complete.Collection( this.TypeId, this.NumValue.Get() );
			}
		}
		public override void InitLibItem()
		{
			this.LevelInfo = new state.utils.Upgradable<library.item.libraryItem.collectionLevels.CollectionLevel>( this.LibItem.Levels, ( library.item.libraryItem.collectionLevels.CollectionLevel item ) => 
			{
				return item.Level;
			}, this.NumValue, ( library.item.libraryItem.collectionLevels.CollectionLevel item ) => 
			{
				return item.Requirements;
			}, ( library.item.libraryItem.collectionLevels.CollectionLevel item ) => 
			{
				return item.Cost;
			} );
			this.MaxLevel = this.LibItem.Levels.Max( ( library.item.libraryItem.collectionLevels.CollectionLevel libItem ) => 
			{
				return libItem.Level;
			} );
			// Indexed directly by level, 0 through MaxLevel; levels the library does not list stay
			// null.
			System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>[] bonusByLvl = new System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>[this.MaxLevel + 1];
			this.LibItem.Levels.ForEach( delegate( library.item.libraryItem.collectionLevels.CollectionLevel item )
			{
				// Each bonus id is resolved with OfTypeId, which throws if no such item exists.
				bonusByLvl[item.Level] = ( 
					from libBonus in item.BonusList
					select new global::utils.lang.Pair<state.items.SBonus,double>{ First = state.GameState.OfTypeId<state.items.SBonus>( libBonus.BonusId ), Second = libBonus.Value } ).ToList<global::utils.lang.Pair<state.items.SBonus,double>>();
			} );
			this.CurLevelBonuses = ui.x.prop.Ext.Map<System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>,int>( this.NumValue, ( int lvl ) => 
			{
				return bonusByLvl[lvl];
			} );
			this.NextLevelBonuses = ui.x.prop.Ext.Map<System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>,int>( this.NumValue, ( int lvl ) => 
			{
				// At MaxLevel the next-level list is empty. With MaxLevel 5, level 5 gives an
				// empty list while level 2 gives the level-3 bonuses.
				return ( lvl != this.MaxLevel ) ? bonusByLvl[lvl + 1] : new System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>>();
			} );
			// The lambda captures this local copy of the id; for type id 40 at level 2 the key is
			// village.ship._40x2.
			int typeId = this.TypeId;
			this.AssetKeyLarge = ui.x.prop.Ext.Map<string,int>( this.NumValue, ( int lvl ) => 
			{
				return string.Concat( new object[]
				{
					"village.ship._",
					typeId,
					"x",
					lvl
				} );
			} );
		}
		/// <summary>
		/// Builds the key from the type id instead of the library asset key that SBaseItem uses.
		/// </summary>
		public override string AssetKey( AssetSize size )
		{
			return string.Concat( new object[]
			{
				"village.col._",
				this.TypeId,
				".",
				size.Suffix
			} );
		}
		public override System.Collections.Generic.List<state.wheretoget.ItemLocation> WhereToGet( RejectEntry requirement )
		{
			return new System.Collections.Generic.List<state.wheretoget.ItemLocation>
			{
				new state.wheretoget.CollectionLocation( this, requirement.Needed.GetSingleValue() )
			};
		}
		/// <summary>
		/// The ship level is read once per call, while the filter runs lazily on enumeration.
		/// Collections whose LevelInfo.MaxLevel is 0 or less are left out, and results follow the
		/// library order.
		/// </summary>
		public static System.Collections.Generic.IEnumerable<state.items.SCollection> CurrentShipMenuItems()
		{
			// The ship's level selects which ship level's collections appear.
			int shipLevel = state.GameState.OfTypeId( state.PermanentId.IdShip ).NumValue.Get();
			return 
				from c in state.GameState.ListAll<state.items.SCollection>()
				where c.LibItem.ShipLevel == shipLevel && c.LevelInfo.MaxLevel > 0
				orderby c.LibItem.Order
				select c;
		}
		/// <summary>
		/// Sums values per bonus across every collection's current level. For example, two
		/// collections granting the same bonus at 0.1 and 0.05 yield one pair with 0.15.
		/// </summary>
		public static System.Collections.Generic.List<global::utils.lang.Pair<state.items.SBonus,double>> CurrentBonuses()
		{
			return (
				from p in state.GameState.ListAll<state.items.SCollection>().SelectMany( ( state.items.SCollection c ) => 
				{
					return c.CurLevelBonuses.Get();
				} ).GroupBy( ( global::utils.lang.Pair<state.items.SBonus,double> b ) => 
				{
					return b.First;
				} )
				select new global::utils.lang.Pair<state.items.SBonus,double>( p.Key, p.Select( ( global::utils.lang.Pair<state.items.SBonus,double> pp ) => 
				{
					return pp.Second;
				} ).Sum() ) ).ToList<global::utils.lang.Pair<state.items.SBonus,double>>();
		}
	}
}
