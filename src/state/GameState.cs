/*
 * Holds the game's global client state. InitFromLib turns the library root into a state item for
 * each library item, keyed by type id, then wires promo, daily, lootbox, billing, tutorial,
 * journal and skill data, and sets LibInit last. UpdateState then applies server snapshots to
 * those items and to named objects, offering each object to the Gs dispatcher before its own
 * fallback branches. It also fills the user's split groups. UpdateState depends on InitFromLib
 * having run first, since it needs the item table and the library split list.
 */
using System.Collections.Generic;
using System.Linq;
using library;
using library.item;
using library.item.libraryItem;
using library.rootSplit;
using state.items;
using state.utils;
using ui.x.prop;
using utils.lang;
using utils.SimpleJSON;
namespace state
{
	public static class GameState
	{

		public static library.settings.Settings LibSettings;
		public static int MaxLevel;
		public static System.Collections.Generic.List<library.rootSplit.Split> Splits;
		public static void InitFromLib( library.root.LibRoot root )
		{
			// Calling into Gs makes its static fields, the state objects built around the shared
			// dispatcher, get initialized before any library data is processed; the returned flag
			// is discarded.
			state.Gs.HandleStateChange( "", null );
			// Max throws InvalidOperationException when root.Level is empty, so the library must
			// define at least one user level.
			GameState.MaxLevel = root.Level.Select<library.root.rootLevel.UserLevel,int>( ( library.root.rootLevel.UserLevel l ) => 
			{
				return l.Level;
			} ).Max();
			// Items is keyed by TypeId, so a later library item with the same id replaces an
			// earlier one; ProcessItem throws on an item type it has no case for.
			root.Item.ForEach( ( library.item.LibraryItem item ) => 
			{
				GameState.Items[item.TypeId] = GameState.ProcessItem( item );
			} );
			// InitLibItem runs only once every item exists, because initializers look up other
			// items; a collection, for example, resolves its bonuses through OfTypeId. The loop
			// walks a copied list of the values.
			new System.Collections.Generic.List<state.items.Item>( GameState.Items.Values ).ForEach( ( state.items.Item item ) => 
			{
				( (state.items.SBaseItem)item ).InitLibItem();
			} );
			state.@base.BaseState.OnLibInit( root );
			// ListAll caches its result per type on the first call, so it only gives complete
			// lists once the item table is filled, as it is here.
			GameState.ListAll<state.items.SHero>().ForEach( ( state.items.SHero h ) => 
			{
				h.InitMarker();
			} );
			state.utils.PlayerLevelsInfo.LevelLibData = root.Level;
			GameState.Splits = root.Split;
			foreach ( library.promo.TemporaryPromoEvent promoEvent in root.PromoEvent )
			{
				GameState.PromoEvents[promoEvent.TypeId] = new state.promo.PromoState( promoEvent );
			}
			// HasPromos is true while any promo whose type is not "hidden" is shown; with no such
			// promos, Any over the empty list yields false.
			state.promo.PromoManager.HasPromos = ui.x.prop.Ext.Map<bool, System.Collections.Generic.List<bool>>( ui.x.prop.AList<bool>.Of( new System.Collections.Generic.List<ui.x.prop.Prop<bool>>( from p in GameState.PromoEvents.Values
			where p.LibItem.PromoType != "hidden"
			select p.Show ) ), ( System.Collections.Generic.List<bool> v ) => 
			{
				return v.Any( ( bool b ) => 
				{
					return b;
				} );
			} );
			// The marker is on only when HasPromos and NewPromos are both true.
			state.promo.PromoManager.PromoMarker = ui.x.prop.AFunc<bool>.Of<bool,bool>( state.promo.PromoManager.HasPromos, state.promo.PromoManager.NewPromos, new System.Func<bool,bool,bool>( ( bool a, bool b ) => 
			{
				return a && b;
			} ) );
			GameState.LibSettings = root.Settings;
			state.daily.DailyBonusState.DailyBonus = root.DailyBonus;
			state.daily.DailyBonusState.DailyBonusReward = root.DailyBonusReward;
			state.daily.DailyQuestState.DailyQuests = root.DailyQuest;
			GameState.LootboxState.InitLib( root.LootBox );
			system.Billing.Instance.Init( root.Billing );
			GameState.DailyQuestState.InitLib( root.Settings.DailyQuestRefreshCost );
			GameState.MarkerManager.Init();
			tutor.runner.Scenarios.Register( root.Tutorial );
			ui.layout.windows.journal.JournalManager.Init( root.Journal );
			state.skill.SkillLevelManager.Init( root.HeroSkillLevel );
			GameState.LibInit = true;
		}
		/// <summary>
		/// Each case passes the item on with an as-cast, which relies on GetLibraryItemType
		/// matching the item's runtime class. Any type without a case reaches the
		/// ArgumentOutOfRangeException.
		/// </summary>
		private static state.items.Item ProcessItem( library.item.LibraryItem item )
		{
			switch ( item.GetLibraryItemType() )
			{
			case library.item.LibraryItemType.Collection:
				return new state.items.SCollection( item as library.item.libraryItem.LibraryItemCollection );
			case library.item.LibraryItemType.Bonus:
				return new state.items.SBonus( item as library.item.libraryItem.LibraryItemBonus );
			case library.item.LibraryItemType.Hero:
				return new state.items.SHero( item as library.item.libraryItem.LibraryItemHero );
			case library.item.LibraryItemType.HeroItem:
				return new state.items.SHeroItem( item as library.item.libraryItem.LibraryItemHeroItem );
			case library.item.LibraryItemType.HeroSkill:
				return new state.items.SSkill( item as library.item.libraryItem.LibraryItemHeroSkill );
			case library.item.LibraryItemType.Mission:
				return new state.items.SMission( item as library.item.libraryItem.LibraryItemMission );
			case library.item.LibraryItemType.Quest:
				return new state.items.SQuest( item as library.item.libraryItem.LibraryItemQuest );
			case library.item.LibraryItemType.Achievement:
				return new state.items.SAchievement( item as library.item.libraryItem.LibraryItemAchievement );
			case library.item.LibraryItemType.Resource:
				return new state.items.SResource( item as library.item.libraryItem.LibraryItemResource );
			case library.item.LibraryItemType.Refillable:
				return new state.items.SRefillable( item as library.item.libraryItem.LibraryItemRefillable );
			case library.item.LibraryItemType.Shop:
				return new state.items.SShopItem( item as library.item.libraryItem.LibraryItemShop );
			case library.item.LibraryItemType.Stage:
				return new state.items.SStage( item as library.item.libraryItem.LibraryItemStage );
			case library.item.LibraryItemType.StageSlot:
				return new state.items.SStageSlot( item as library.item.libraryItem.LibraryItemStageSlot );
			}
			throw new System.ArgumentOutOfRangeException();
		}
		public static readonly AVar<string> Name = new AVar<string>( null );
		public static readonly AVar<bool> Notifications = new AVar<bool>( false );
		public static readonly state.UserProfile UserProfile = new state.UserProfile();
		public static bool LibInit = false;
		public static readonly state.utils.MarkerManager MarkerManager = new state.utils.MarkerManager();
		public static string AdvertisingId = null;
		public static bool AuthCompleted = false;
		public static readonly state.daily.DailyBonusState DailyBonusState = new state.daily.DailyBonusState();
		public static readonly state.daily.DailyQuestState DailyQuestState = new state.daily.DailyQuestState();
		public static readonly state.video.RewardVideoState RewardVideoState = new state.video.RewardVideoState();
		public static readonly state.arena.ArenaState ArenaState = new state.arena.ArenaState();
		public static readonly state.lootbox.LootboxState LootboxState = new state.lootbox.LootboxState();
		public static readonly state.chat.ChatState ChatState = new state.chat.ChatState();
		/// <summary>
		/// typeId -> Item
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<int,state.items.Item> Items = new System.Collections.Generic.Dictionary<int,state.items.Item>();
		/// <summary>
		/// typeId -> PromoEvent
		/// </summary>
		private static readonly System.Collections.Generic.Dictionary<int,state.promo.PromoState> PromoEvents = new System.Collections.Generic.Dictionary<int,state.promo.PromoState>();
		/// <summary>
		/// Items are looked up in Items and split defaults loop over Splits, which stays null until
		/// InitFromLib sets it, so that method must run first.
		/// </summary>
		public static void UpdateState( JSONNode node )
		{
			JSONArray itemNodes = node["items"].AsArray;
			state.chat.IdGen.Init( node["id"].AsInt );
			foreach ( JSONNode itemNode in itemNodes )
			{
				int typeId = itemNode["typeId"].AsInt;
				// Any exception from the lookup, the cast or UpdateFromJson is logged with the
				// type id, and the loop moves on to the next item.
				try
				{
					( (state.items.SBaseItem)state.GameState.Items[typeId] ).UpdateFromJson( itemNode );
				}
				catch ( System.Exception )
				{
					UnityEngine.Debug.Log( "Key not found " + typeId );
				}
			}
			foreach ( JSONNode objectNode in node["objects"].AsArray )
			{
				string type = objectNode["type"].Value;
				// An object claimed by a dispatcher handler receives only its data field, while
				// the fallback branches below get the whole object node. For example, a
				// "userArena" object with no registered handler goes to ArenaState.UpdateState.
				if ( !state.Gs.HandleStateChange( type, objectNode ) )
				{
					if ( type == "dailyQuests" )
					{
						GameState.DailyQuestState.Update( objectNode );
					}
					if ( type == "videoReward" )
					{
						state.video.Video.UpdateAvailableFarmCount( new api.R.RewardVideoResponse( objectNode ) );
					}
					if ( type == "promoEvents" )
					{
						GameState.UpdatePromos( new api.R.GetPromoEventsResponse( objectNode ) );
					}
					if ( type == "userArena" )
					{
						GameState.ArenaState.UpdateState( objectNode );
					}
					if ( type == "lootBoxState" )
					{
						GameState.LootboxState.UpdateState( objectNode["lootBoxList"] );
					}
				}
			}
			if ( node["name"] )
			{
				GameState.Name.Set( node["name"] );
			}
			// Reported groups are kept per split id so that only new or changed groups reach the
			// profile stats. For example, splitId 3 with group 2, where 1 was stored, reports
			// "split_3" = 2 and stores 2.
			System.Collections.Generic.Dictionary<int,int> lastSplits = system.storage.LocalStorage.LastSplits;
			if ( node["split"] != null )
			{
				foreach ( JSONNode splitNode in node["split"].AsArray )
				{
					int splitId = splitNode["splitId"].AsInt;
					int splitGroup = splitNode["group"].AsInt;
					if ( !lastSplits.ContainsKey( splitId ) || lastSplits[splitId] != splitGroup )
					{
						system.stat.DStat.Profile.ChangeProfileValues( "split_" + splitId, splitGroup );
						lastSplits[splitId] = splitGroup;
					}
					GameState.UserProfile.Splits[splitId] = splitGroup;
				}
			}
			// Library splits the server did not send fall back to their default group; groups
			// already set stay as they are.
			foreach ( library.rootSplit.Split split in GameState.Splits )
			{
				int id = split.Id;
				int defaultGroup = split.DefaultGroup;
				if ( !GameState.UserProfile.Splits.ContainsKey( id ) )
				{
					GameState.UserProfile.Splits[id] = defaultGroup;
				}
			}
			GameState.Notifications.Set( node["notifications"]["global"].AsBool );
			GameState.Forge.ResetState( false );
			// Profile changes made above are flushed together once, at the end.
			system.stat.DStat.Profile.FlushProfileChanges();
		}
		public static readonly state.clan.ClanState ClanState = new state.clan.ClanState();
		public static readonly state.equip.ForgeState Forge = new state.equip.ForgeState();
		/// <summary>
		/// Each event's TypeId must already be in PromoEvents, which InitFromLib fills, or the
		/// indexer throws KeyNotFoundException. PromoManager then receives the type ids in response
		/// order.
		/// </summary>
		public static void UpdatePromos( api.R.GetPromoEventsResponse resp )
		{
			foreach ( api.R.GetPromoEventsResponse.SpecialPromoEvent promoEvent in resp.Events )
			{
				GameState.PromoEvents[promoEvent.TypeId].Init( promoEvent );
			}
			state.promo.PromoManager.UpdatePromos( (
				from e in resp.Events
				select e.TypeId ).ToList<int>() );
		}
		/// <summary>
		/// This cache is never cleared, so each list reflects Items as it stood when that type was
		/// first requested, and every caller gets the same list instance.
		/// </summary>
		private static System.Collections.Generic.Dictionary<System.Type,object> _cacheByType = new System.Collections.Generic.Dictionary<System.Type,object>();
		/// <summary>
		/// Throws InvalidOperationException naming the id when it is absent, rather than returning
		/// null.
		/// </summary>
		public static state.items.Item OfTypeId( int typeId )
		{
			if ( GameState.Items.ContainsKey( typeId ) )
			{
				return GameState.Items[typeId];
			}
			throw new System.InvalidOperationException( "Item " + typeId + " not found" );
		}
		/// <summary>
		/// Returns null when the item exists but is not a T; a missing id still throws.
		/// </summary>
		public static T OfTypeId<T>( int typeId ) where T:state.items.Item
		{
			return GameState.OfTypeId( typeId ) as T;
		}
		/// <summary>
		/// Filters Items with an as-cast, so subclasses of T are included.
		/// </summary>
		public static System.Collections.Generic.List<T> ListAll<T>() where T:state.items.Item
		{
			if ( !GameState._cacheByType.ContainsKey( typeof(T) ) )
			{
				GameState._cacheByType[typeof(T)] = (
					from item in GameState.Items.Values
					select item as T into item
					where item != null
					select item ).ToList<T>();
			}
			return ( System.Collections.Generic.List<T> )GameState._cacheByType[typeof(T)];
		}
		public static System.Collections.Generic.List<state.promo.PromoState> ListPromos()
		{
			return GameState.PromoEvents.Values.ToList<state.promo.PromoState>();
		}
		/// <summary>
		/// Keeps only team ids that are known items whose hero level is above zero. For example,
		/// team [5, 9, 12], with 9 unknown and hero 12 at level 0, becomes [5].
		/// </summary>
		public static void PurgeTeam()
		{
			system.storage.LocalStorage.Team.Set( (from t in system.storage.LocalStorage.Team.Get()
			where GameState.Items.ContainsKey( t ) && GameState.OfTypeId<state.items.SHero>( t ).Level.NumValue.Get() > 0
			select t ).ToList<int>() );
		}
	}
}
