/*
 * Keeps one push-socket link to a server list fetched through R.Pushd, with retries and a login
 * handshake. InitInstance builds the single instance and starts Connect, which lets only one
 * TryConnect chain run at a time. Each attempt opens a socket to the next host and waits until a
 * handler sets Connected or _failed, Disconnect is called or time runs out; otherwise it tries
 * again. Socket callbacks ignore any socket that is no longer _webSocket. The handshake sends
 * ~ready on open, answers the server's ~connect-ready with ~auth, and treats the server's ~auth
 * reply as connected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ui.x.iface;
using ui.x.prop;
using BestHTTP;
using system.storage;
using BestHTTP.WebSocket;
using BestHTTP.WebSocket.Extensions;
using utils.SimpleJSON;
using utils;
using UnityEngine;
using ui.scene;
using api;
using state;

namespace system.ws
{
	public class WebSocketWrapper
	{
        private WebSocket _webSocket;
        /// <summary>
        /// Becomes true only on the server's ~auth reply, not when the socket merely opens.
        /// </summary>
        public AVar<bool> Connected = new AVar<bool>(false);

        private static WebSocketWrapper _instance;
        private static bool _asking;
        private List<string> Hosts;
        /// <summary>
        /// Sign, AppId and Network are joined with the user id, separated by colons, into the ~auth
        /// token.
        /// </summary>
        private string Sign;
        private string AppId;
        private string Network;
		
        private WebSocketWrapper(List<string> hosts, string sign, string appId, string network)
        {
            Hosts = hosts;
            Sign = sign;
            AppId = appId;
            Network = network;
        }

        public static WebSocketWrapper Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// The socket is dropped, so its close callback fails the identity check, and the tries
        /// stop until StartConnect.
        /// </summary>
        public static void Disconnect()
        {
            if (_instance != null)
            {
                _instance._disconnected = true;
                if (_instance._webSocket != null)
                {
                    _instance._webSocket.Close();
                    _instance._webSocket = null;
                }
                
                _instance.Connected.Set(false);
            }
        }

        public static void StartConnect()
        {
			if (_instance != null)
			{
                _instance._disconnected = false;
                Global.Instance.StartCoroutine(_instance.Connect());
			}
        }
        
        public static void InitInstance()
        {
            // The instance only exists after the pushd request succeeds; on error it stays null,
            // so Disconnect and StartConnect then do nothing. One link: nothing is asked while a
            // request is on its way or once the instance exists.
            if (_asking || _instance != null)
            {
                return;
            }

            _asking = true;
            R.Pushd(response =>
            {
                _asking = false;
                _instance = new WebSocketWrapper(response.Servers, response.Sign, response.AppId, response.Network);
                Global.Instance.StartCoroutine(_instance.Connect());
            }, error =>
            {
                _asking = false;
            });
        }

        /// <summary>
        /// Counts attempts since the last successful auth and sets the retry delay. Once it passes
        /// CONNECTION_TRY_LIMIT, which happens after 51 failed attempts, every later TryConnect
        /// returns without opening a socket, because only a successful auth resets it.
        /// </summary>
        private int _connectionTries;
        private bool _connected = false;
        private double _connectionStartTime = 0;
        private static int CONNECTION_TRY_LIMIT = 50;
        /// <summary>
        /// Set by OnError, OnClosed or SendMsg to end the current attempt's wait early; cleared at
        /// the start of each attempt.
        /// </summary>
        private bool _failed;
        private bool _disconnected;

        /// <summary>
        /// OnClosed and OnError call Connect while a retry chain may still be running; that second
        /// call returns at once, and the running chain sees _failed and retries.
        /// </summary>
        private bool _connectingInProgress;

        private IEnumerator Connect()
        {
            if (_connectingInProgress)
            {
                yield break;
            }

            _connectingInProgress = true;
            // Unity runs the nested TryConnect chain, with all its recursive retries, to the end
            // before the flag is cleared.
            yield return TryConnect();
            _connectingInProgress = false;
        }

        private IEnumerator TryConnect()
        {
            if (Connected.Get())
            {
                yield break;
            }

            _failed = false;
            
            if (Hosts.Count == 0)
            {
                yield break;
            }
            
            var host = _instance.PickNextHost();

            if (_connectionTries > CONNECTION_TRY_LIMIT)
            {
                yield break;
            }

            // Delay in seconds from the attempt count: 0 gives 0, 1 to 4 give 3, and 5 or more
            // give 10. After a success the count is 1, so a later drop waits 3 seconds.
            int delay = _connectionTries == 0 ? 0 : _connectionTries < 5 ? 3 : 10;

            yield return new WaitForSeconds(delay);

            if (_disconnected)
            {
                yield break;
            }

            // Once _webSocket points to the new socket, late callbacks from the old one fail the
            // identity checks.
            if (_webSocket != null)
            {
                _webSocket.Close();
                _webSocket = null;
            }

            _connectionStartTime = UnixTime.Microtime();
            _connectionTries++;
            
            _webSocket = new WebSocket(new Uri(host), null, "pushd-protocol", new IExtension[0]);
            _webSocket.PingFrequency = 10000;
            _webSocket.StartPingThread = true;
            
            if (HTTPManager.Proxy != null)
            {
        		_webSocket.InternalRequest.Proxy = new HTTPProxy(HTTPManager.Proxy.Address, HTTPManager.Proxy.Credentials, false);
            }

            _webSocket.OnOpen += OnOpen;
            _webSocket.OnMessage += OnMessageReceived;
            _webSocket.OnClosed += OnClosed;
            _webSocket.OnError += OnError;

            _webSocket.Open();

            // Wait at most 30 time units from the start, or until auth succeeds, a handler marks
            // the attempt failed or Disconnect drops it.
            yield return new WaitUntil(() =>
            {
                var timeout = UnixTime.Microtime() - _connectionStartTime >= 30;
                        
                return timeout || Connected.Get() || _failed || _disconnected;
            });
            
            // Success resets the count to 1; any other outcome starts the next attempt through the
            // recursive call below.
            if (Connected.Get())
            {
                _connectionTries = 1;
                yield break;
            }

            // Loop connect
            yield return TryConnect();
        }

        /// <summary>
        /// Round-robin over Hosts. With three hosts, _lastIndex goes 0, 1, 2 and wraps to 0 at 3,
        /// so the picks are Hosts[0], [1], [2], [0] and so on.
        /// </summary>
        private string PickNextHost()
        {
            if (_lastIndex >= Hosts.Count)
            {
                _lastIndex = 0;
            }

            return Hosts[_lastIndex++];
        }

        private int _lastIndex = 0;

        /// <summary>
        /// Logs and reports every error. Only the current socket, when it is not open, ends the
        /// attempt and restarts Connect; errors from replaced sockets are just logged.
        /// </summary>
        private void OnError(WebSocket ws, Exception ex)
        {
            string errorMsg = string.Empty;
            string stackTrace = ex == null ? string.Empty : ex.StackTrace;

            if (ws.InternalRequest.Response != null)
            {
                errorMsg = string.Format("Status Code from Server: {0} and Message: {1}", ws.InternalRequest.Response.StatusCode, ws.InternalRequest.Response.Message);
            }

            Debug.Log("An error occured: " + (ex != null ? ex.Message : "Unknown: " + errorMsg) + "/" + (_webSocket == ws));
            
            AppMetrica.Instance.ReportError("WS.error: " + errorMsg, stackTrace);

            if (_webSocket == ws)
            {
                if (_webSocket == null || !_webSocket.IsOpen)
                {
                    _failed = true;
                    Connected.Set(false);

                    Global.Instance.StartCoroutine(_instance.Connect());
                }
            }
        }

        private void OnClosed(WebSocket websocket, UInt16 code, string message)
        {
            if (websocket != _webSocket)
            {
                return;
            }
            
            Debug.Log("OnClosed:" + code + "/" + message);

            Connected.Set(false);
            _webSocket = null;
            _failed = true;

            Global.Instance.StartCoroutine(_instance.Connect());
        }

        private void OnMessageReceived(WebSocket websocket, String message)
        {
            if (websocket != _webSocket)
            {
                return;
            }
            
            try
            {
                var data = JSON.Parse(message);
                // The server's ~connect-ready is answered with ~auth, carrying user id, AppId,
                // Network and Sign.
                if (data["m"] == "~connect-ready")
                {
                    var token = (LocalStorage.UserId + ":" + AppId + ":" + Network + ":" + Sign);
                    SendMsg("~auth", new JSONString(token));
                }

                if (data["m"] == "~auth")
                {
                    // The ~auth reply marks the link live, resets the try count and lets
                    // WsDispatcher mark cached state dirty.
                    Connected.Set(true);
                    _connectionTries = 1;
                    WsDispatcher.OnConnected();
                }
                // Every message, including ~connect-ready and ~auth, is passed on, and the
                // dispatcher drops methods starting with ~. Exceptions from dispatch handlers are
                // caught below as well.
                WsDispatcher.DispatchMessage(data["m"].Value, data["d"]);
            }
            catch (Exception _)
            {
                // ignored
            }
        }

        private void OnOpen(WebSocket websocket)
        {
            if (websocket != _webSocket)
            {
                return;
            }
            
            SendMsg("~ready", new JSONNull());
        }

        /// <summary>
        /// Sends the envelope {m: method, d: payload} as JSON text. With no socket it marks the
        /// attempt failed, so TryConnect's wait ends.
        /// </summary>
        private void SendMsg(string m, JSONNode d)
        {
            var data = new JSONObject();
            data["m"] = m;
            data["d"] = d;

            if (_webSocket != null)
            {
                _webSocket.Send(data.ToString());
            }
            else
            {
                _failed = true;
            }
            
        }
	}

}
