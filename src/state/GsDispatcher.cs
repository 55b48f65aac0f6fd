/*
 * Routes incoming JSON by name to handlers kept in two separate tables, one for websocket methods
 * and one for state-change objects. Registering a name that already has a handler throws
 * InvalidOperationException, so each name keeps a single handler. The handle methods return false
 * when no handler exists, which lets callers fall back; otherwise they pass the payload through
 * Unwrap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using utils.SimpleJSON;
namespace state
{
	public class GsDispatcher
	{

		private readonly System.Collections.Generic.Dictionary<string,Action<JSONNode>> _onWs = new System.Collections.Generic.Dictionary<string,Action<JSONNode>>();
		private readonly System.Collections.Generic.Dictionary<string,Action<JSONNode>> _onUpdateState = new System.Collections.Generic.Dictionary<string,Action<JSONNode>>();
		public GsDispatcher()
		{
		}
		public void OnWs( string method, Action<JSONNode> handler )
		{
			if ( this._onWs.ContainsKey( method ) )
			{
				throw new System.InvalidOperationException( "Method " + method + " is already used" );
			}
			this._onWs[method] = handler;
		}
		public void OnUpdateState( string objName, Action<JSONNode> handler )
		{
			if ( this._onUpdateState.ContainsKey( objName ) )
			{
				throw new System.InvalidOperationException( "Object " + objName + " is already used" );
			}
			this._onUpdateState[objName] = handler;
		}
		public bool HandleWsMessage( string method, JSONNode payload )
		{
			bool result;
			if ( !this._onWs.ContainsKey( method ) )
			{
				result = false;
			}
			else
			{
				this.Unwrap( payload, this._onWs[method] );
				result = true;
			}
			return result;
		}
		public bool HandleStateChange( string objName, JSONNode payload )
		{
			bool result;
			if ( !this._onUpdateState.ContainsKey( objName ) )
			{
				result = false;
			}
			else
			{
				this.Unwrap( payload, this._onUpdateState[objName] );
				result = true;
			}
			return result;
		}
		/// <summary>
		/// An errorKey is only logged; the handler still runs and receives the payload's data
		/// field, not the whole payload.
		/// </summary>
		private void Unwrap( JSONNode wrapped, Action<JSONNode> handler )
		{
			if ( wrapped["errorKey"] != null )
			{
				UnityEngine.Debug.Log( "Error " + wrapped["errorKey"].Value );
			}
			handler( wrapped["data"] );
		}
	}
}
