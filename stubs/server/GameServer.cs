// Part of the stand-in of the game server (not a rebuild): Kestrel with the HTTP endpoints and the
// push WebSocket of the protocol in README.md.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServerStandIn
{
    public class GameServer
    {
        public const string AppId = "pirates";
        public const string Network = "device";
        public const string SubProtocol = "pushd-protocol";

        /// <summary>The URL it listens on, e.g. http://127.0.0.1:5080 (the real port when 0 was asked).</summary>
        public string BaseUrl { get; private set; }

        readonly WebApplication _app;
        readonly string _dataDir = Path.Combine(AppContext.BaseDirectory, "data");
        readonly UserState _user;
        readonly object _lock = new object();
        readonly List<Socket> _sockets = new List<Socket>();

        class Socket
        {
            public WebSocket Ws;
            public bool Authed;
            public readonly SemaphoreSlim SendGate = new SemaphoreSlim(1, 1);
        }

        GameServer(string baseUrl)
        {
            _user = new UserState(_dataDir);
            Rpcs.Pusher = Push;
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(baseUrl);
            _app = builder.Build();
            _app.UseWebSockets();
            _app.MapGet("/pushd", Pushd);
            _app.MapGet("/assets/index", () => Json(new JsonObject { ["files"] = new JsonArray(AssetFiles().Select(f => (JsonNode)f).ToArray()) }));
            _app.MapGet("/assets/{**path}", (string path) =>
                AssetFiles().Contains(path) ? Results.File(Path.Combine(_dataDir, path), "application/json") : Results.NotFound());
            _app.MapPost("/rpc/{method}", RpcEndpoint);
            _app.Map("/ws", SocketEndpoint);
        }

        public static GameServer Start(string baseUrl)
        {
            var server = new GameServer(baseUrl.TrimEnd('/'));
            server._app.StartAsync().GetAwaiter().GetResult();
            server.BaseUrl = server._app.Urls.First().TrimEnd('/');
            return server;
        }

        public void Stop()
        {
            CloseSockets();
            _app.StopAsync().GetAwaiter().GetResult();
            _app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }

        /// <summary>Blocks until the host stops (Ctrl+C or SIGTERM).</summary>
        public void WaitForShutdown() => _app.WaitForShutdown();

        // ---- for tests ----

        /// <summary>Each /pushd reply waits while this is reset; a test holds the replies back with it.</summary>
        public readonly ManualResetEventSlim PushdGate = new ManualResetEventSlim(true);

        /// <summary>The number of authenticated sockets.</summary>
        public int Connections
        {
            get { lock (_sockets) return _sockets.Count(s => s.Authed); }
        }

        /// <summary>An item's amount as the server has it now (a refillable regenerated).</summary>
        public int Amount(int typeId)
        {
            lock (_lock)
            {
                _user.Begin();
                return _user.Amount(typeId);
            }
        }

        /// <summary>Sets an item's amount on the server side (the client learns it by its next userState).</summary>
        public void SetAmount(int typeId, int amount)
        {
            lock (_lock)
            {
                _user.Begin();
                _user.AddAmount(typeId, amount - _user.Amount(typeId));
            }
        }

        /// <summary>
        /// Sends {"m": method, "d": d} to every authenticated socket. A mailBox.msg letter (d.data)
        /// is also put in the kept mail box, so that later calls find it; so is the letter of a clan
        /// request (ally.requestFromUser / ally.requestFromAlliance), as an invitation.
        /// </summary>
        public void Push(string method, JsonNode d)
        {
            bool request = method.StartsWith("ally.requestFrom");
            if ((method == "mailBox.msg" || request) && d?["data"] is JsonObject letter)
                lock (_lock)
                {
                    var list = _user.ObjData("mailBox")["list"].AsArray();
                    var kept = letter.DeepClone();
                    if (request)
                        kept["type"] = "invitation";
                    if (!list.Any(l => Rpcs.Str(l["id"]) == Rpcs.Str(letter["id"])))
                        list.Add(kept);
                }
            string frame = Frame(method, d);
            Socket[] targets;
            lock (_sockets) targets = _sockets.Where(s => s.Authed).ToArray();
            Task.WaitAll(targets.Select(s => Send(s, frame)).ToArray(), 5000);
        }

        /// <summary>
        /// Closes every open socket from the server side: a close frame, then up to a second for
        /// the client's answer, then the connection is cut.
        /// </summary>
        public void CloseSockets()
        {
            Socket[] all;
            lock (_sockets)
            {
                all = _sockets.ToArray();
                _sockets.Clear();
            }
            Task.WaitAll(all.Select(SendClose).ToArray(), 1000);
            var deadline = DateTime.UtcNow.AddSeconds(1);
            while (all.Any(s => s.Ws.State != WebSocketState.Closed && s.Ws.State != WebSocketState.Aborted) && DateTime.UtcNow < deadline)
                Thread.Sleep(10);
            foreach (var s in all)
                s.Ws.Abort();
        }

        // ---- HTTP ----

        /// <summary>Every file under data/ but the user's seed and the battles, with '/' separators.</summary>
        List<string> AssetFiles() =>
            Directory.GetFiles(_dataDir, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(_dataDir, f).Replace('\\', '/'))
                .Where(f => f != "user.json" && !f.StartsWith("battle/"))
                .OrderBy(f => f, StringComparer.Ordinal)
                .ToList();

        static IResult Json(JsonNode node) => Results.Text(node.ToJsonString(), "application/json");

        string Sign()
        {
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(AppId + ":" + UserId));
            return Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
        }

        string UserId
        {
            get { lock (_lock) return Rpcs.Str(_user.Seed["id"]); }
        }

        IResult Pushd()
        {
            PushdGate.Wait();
            var uri = new UriBuilder(BaseUrl) { Path = "/ws" };
            uri.Scheme = uri.Scheme == "https" ? "wss" : "ws";
            return Json(new JsonObject
            {
                ["servers"] = new JsonArray(uri.Uri.ToString()),
                ["sign"] = Sign(),
                ["appId"] = AppId,
                ["network"] = Network
            });
        }

        async Task<IResult> RpcEndpoint(string method, HttpRequest request)
        {
            if (!Rpcs.Methods.TryGetValue(method, out var handler))
                return Results.NotFound();
            JsonObject p;
            try
            {
                string body = await new StreamReader(request.Body).ReadToEndAsync();
                p = (string.IsNullOrWhiteSpace(body) ? null : JsonNode.Parse(body))?["params"] as JsonObject ?? new JsonObject();
            }
            catch (Exception)
            {
                return Results.BadRequest();
            }
            lock (_lock)
                _lastParams[method] = p.DeepClone().AsObject();
            return Results.Text(Call(handler, p), "application/json");
        }

        readonly Dictionary<string, JsonObject> _lastParams = new Dictionary<string, JsonObject>();

        /// <summary>The params of the last call of the method (null before the first), for tests.</summary>
        public JsonObject LastParams(string method)
        {
            lock (_lock)
                return _lastParams.TryGetValue(method, out var p) ? p.DeepClone().AsObject() : null;
        }

        /// <summary>Runs one handler under the lock and builds the reply envelope.</summary>
        string Call(Rpc handler, JsonObject p)
        {
            lock (_lock)
            {
                _user.Begin();
                JsonObject reply;
                try
                {
                    var data = handler(p, _user);
                    reply = new JsonObject { ["data"] = data?.DeepClone() ?? new JsonObject() };
                    if (_user.Changed)
                        reply["state"] = _user.StatePart();
                }
                catch (RpcError e)
                {
                    reply = new JsonObject { ["errorKey"] = e.Key, ["errorLevel"] = e.Level };
                }
                catch (Exception e) when (e is InvalidOperationException || e is NullReferenceException || e is FormatException)
                {
                    // Params of the wrong shape.
                    reply = new JsonObject { ["errorKey"] = Rpcs.BadRequest, ["errorLevel"] = 0 };
                }
                return reply.ToJsonString();
            }
        }

        // ---- WebSocket ----

        static string Frame(string method, JsonNode d) =>
            new JsonObject { ["m"] = method, ["d"] = d?.DeepClone() }.ToJsonString();

        static async Task Send(Socket s, string frame)
        {
            await s.SendGate.WaitAsync();
            try
            {
                await s.Ws.SendAsync(Encoding.UTF8.GetBytes(frame), WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (Exception)
            {
                // The socket went away; its read loop drops it.
            }
            finally
            {
                s.SendGate.Release();
            }
        }

        static async Task SendClose(Socket s)
        {
            await s.SendGate.WaitAsync();
            try
            {
                await s.Ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "closed by server", CancellationToken.None);
            }
            catch (Exception)
            {
                // already gone
            }
            finally
            {
                s.SendGate.Release();
            }
        }

        async Task SocketEndpoint(HttpContext context)
        {
            if (!context.WebSockets.IsWebSocketRequest)
            {
                context.Response.StatusCode = 400;
                return;
            }
            string protocol = context.WebSockets.WebSocketRequestedProtocols.Contains(SubProtocol) ? SubProtocol : null;
            using var ws = await context.WebSockets.AcceptWebSocketAsync(protocol);
            var socket = new Socket { Ws = ws };
            lock (_sockets) _sockets.Add(socket);
            try
            {
                var buffer = new byte[4096];
                var message = new MemoryStream();
                while (ws.State == WebSocketState.Open)
                {
                    var got = await ws.ReceiveAsync(buffer, context.RequestAborted);
                    if (got.MessageType == WebSocketMessageType.Close)
                    {
                        if (ws.State == WebSocketState.CloseReceived)
                            await ws.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        break;
                    }
                    message.Write(buffer, 0, got.Count);
                    if (!got.EndOfMessage)
                        continue;
                    string text = Encoding.UTF8.GetString(message.ToArray());
                    message.SetLength(0);
                    await OnFrame(socket, text);
                }
            }
            catch (Exception)
            {
                // Closed or aborted by either side.
            }
            finally
            {
                lock (_sockets) _sockets.Remove(socket);
            }
        }

        /// <summary>The handshake: ~ready -> ~connect-ready; ~auth "userId:appId:network:sign" -> ~auth {ok}. Other frames are ignored.</summary>
        async Task OnFrame(Socket socket, string text)
        {
            JsonNode frame;
            try
            {
                frame = JsonNode.Parse(text);
            }
            catch (Exception)
            {
                return;
            }
            string m = frame?["m"] is JsonValue v && v.TryGetValue<string>(out var s) ? s : null;
            if (m == "~ready")
            {
                await Send(socket, Frame("~connect-ready", null));
            }
            else if (m == "~auth")
            {
                string d = frame["d"] is JsonValue dv && dv.TryGetValue<string>(out var ds) ? ds : "";
                bool ok = d == string.Join(":", UserId, AppId, Network, Sign());
                // Counted only once the reply is out, so no push overtakes it.
                await Send(socket, Frame("~auth", new JsonObject { ["ok"] = ok }));
                lock (_sockets) socket.Authed = ok && _sockets.Contains(socket);
            }
        }
    }
}
