/*
 * Exposes one shared GsDispatcher together with the clan help, mail, business, raid and shop state
 * objects built around it. HandleWsMessage and HandleStateChange forward to that dispatcher and
 * return whether a handler took the message.
 */
using library.item;

using utils.SimpleJSON;

namespace state
{
	public static class Gs
	{

		/// <summary>
		/// This field is declared before the state objects because static initializers run in
		/// textual order, and those objects receive this instance.
		/// </summary>
		private static GsDispatcher _dispatcher = new GsDispatcher();
		public static readonly state.clan.ClanHelpState ClanHelp = new state.clan.ClanHelpState( state.Gs._dispatcher );
		public static readonly state.mail.Mail Mail = new state.mail.Mail( state.Gs._dispatcher );
		public static readonly state.raid.BusinessState Business = new state.raid.BusinessState( state.Gs._dispatcher );
		public static readonly state.raid.RaidState Raid = new state.raid.RaidState( state.Gs._dispatcher );
		public static readonly state.shop.ShopState Shop = new state.shop.ShopState( state.Gs._dispatcher );
		public static bool HandleWsMessage( string method, JSONNode payload )
		{
			return state.Gs._dispatcher.HandleWsMessage( method, payload );
		}
		public static bool HandleStateChange( string objName, JSONNode payload )
		{
			return state.Gs._dispatcher.HandleStateChange( objName, payload );
		}
	}
}
