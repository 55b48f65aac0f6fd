// Stand-in for the BestHTTP library's WebSocket, a small replacement over
// System.Net.WebSockets.ClientWebSocket: connecting, receiving and sending run in the background,
// and OnOpen, OnMessage, OnClosed and OnError are raised on the frame loop (the main thread)
// through HTTPManager.OnUpdate.
using System;
using System.IO;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using BestHTTP.WebSocket.Extensions;

namespace BestHTTP.WebSocket
{
    public delegate void WebSocketOpenHandler(WebSocket webSocket);

    public delegate void WebSocketMessageHandler(WebSocket webSocket, string message);

    public delegate void WebSocketClosedHandler(WebSocket webSocket, ushort code, string message);

    public delegate void WebSocketErrorHandler(WebSocket webSocket, Exception exception);

    public class WebSocket
    {
        private static readonly TimeSpan CloseTimeout = TimeSpan.FromSeconds(5);

        private readonly Uri _uri;
        private readonly string _protocol;
        // Texts to send, in order (ClientWebSocket takes one send at a time); null asks to close.
        private readonly Channel<string> _outbox = Channel.CreateUnbounded<string>(new UnboundedChannelOptions { SingleReader = true });
        private readonly CancellationTokenSource _connecting = new CancellationTokenSource();
        private volatile bool _closing;
        private bool _started;
        private bool _ended;

        public int PingFrequency { get; set; } = 1000;
        public bool StartPingThread { get; set; }
        public bool IsOpen { get; private set; }
        /// <summary>
        /// Of this request, only Proxy is read (in Open) and only Response is written (from the
        /// handshake status). Headers or other settings put on it never reach the handshake,
        /// whereas BestHTTP sends its upgrade request through it.
        /// </summary>
        public HTTPRequest InternalRequest { get; } = new HTTPRequest();

        public event WebSocketOpenHandler OnOpen;
        public event WebSocketMessageHandler OnMessage;
        public event WebSocketClosedHandler OnClosed;
        public event WebSocketErrorHandler OnError;

        /// <summary>origin and extensions are accepted and not used.</summary>
        public WebSocket(Uri uri, string origin, string protocol, IExtension[] extensions)
        {
            _uri = uri;
            _protocol = protocol;
            HTTPManager.Setup();
        }

        /// <summary>Connects in the background; OnOpen, or OnError if the connection fails, follows.</summary>
        public void Open()
        {
            if (_started || _closing)
                return;
            _started = true;
            var socket = new ClientWebSocket();
            socket.Options.CollectHttpResponseDetails = true;
            if (!string.IsNullOrEmpty(_protocol))
                socket.Options.AddSubProtocol(_protocol);
            // BestHTTP runs a ping thread that sends ping frames every PingFrequency milliseconds.
            // Here ClientWebSocket's keep-alive at that interval takes its place, and it is off
            // (zero) while StartPingThread is false.
            socket.Options.KeepAliveInterval = StartPingThread ? TimeSpan.FromMilliseconds(PingFrequency) : TimeSpan.Zero;
            var proxy = InternalRequest.Proxy;
            socket.Options.Proxy = proxy == null ? null : new WebProxy(proxy.Address)
            {
                Credentials = proxy.Credentials == null ? null : new NetworkCredential(proxy.Credentials.UserName, proxy.Credentials.Password)
            };
            Task.Run(() => RunAsync(socket));
        }

        /// <summary>Queues a text frame; it goes out once the socket is open. Dropped after Close.</summary>
        public void Send(string message)
        {
            if (message != null)
                _outbox.Writer.TryWrite(message);
        }

        /// <summary>Sends what is queued, then closes normally; OnClosed (1000) follows once the close completes.</summary>
        public void Close()
        {
            if (_closing)
                return;
            _closing = true;
            _outbox.Writer.TryWrite(null);
            _outbox.Writer.TryComplete();
            _connecting.Cancel();
        }

        private async Task RunAsync(ClientWebSocket socket)
        {
            using (socket)
            {
                try
                {
                    await socket.ConnectAsync(_uri, _connecting.Token);
                }
                catch (Exception e)
                {
                    var failed = Answer(socket);
                    HTTPManager.Enqueue(() => InternalRequest.Response = failed);
                    PostEnd(_closing ? null : e, 1000, "");
                    return;
                }
                var answer = Answer(socket);
                HTTPManager.Enqueue(() =>
                {
                    InternalRequest.Response = answer;
                    IsOpen = true;
                    OnOpen?.Invoke(this);
                });
                var sending = SendAllAsync(socket);
                await ReceiveAllAsync(socket);
                await sending;
            }
        }

        private async Task ReceiveAllAsync(ClientWebSocket socket)
        {
            var buffer = new byte[8192];
            var text = new MemoryStream();
            try
            {
                while (true)
                {
                    var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                    {
                        // After Close the sending side reports the end.
                        if (!_closing)
                            PostEnd(null, (ushort)(result.CloseStatus ?? WebSocketCloseStatus.Empty), result.CloseStatusDescription ?? "");
                        return;
                    }
                    if (result.MessageType != WebSocketMessageType.Text)
                        continue;
                    text.Write(buffer, 0, result.Count);
                    if (result.EndOfMessage)
                    {
                        var message = Encoding.UTF8.GetString(text.GetBuffer(), 0, (int)text.Length);
                        text.SetLength(0);
                        HTTPManager.Enqueue(() =>
                        {
                            if (!_ended)
                                OnMessage?.Invoke(this, message);
                        });
                    }
                }
            }
            catch (Exception e)
            {
                socket.Abort();
                if (!_closing)
                    PostEnd(e, 0, null);
            }
            finally
            {
                _outbox.Writer.TryComplete();
            }
        }

        private async Task SendAllAsync(ClientWebSocket socket)
        {
            try
            {
                await foreach (var text in _outbox.Reader.ReadAllAsync())
                {
                    if (text == null)
                    {
                        using (var timeout = new CancellationTokenSource(CloseTimeout))
                            await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", timeout.Token);
                        break;
                    }
                    await socket.SendAsync(Encoding.UTF8.GetBytes(text), WebSocketMessageType.Text, true, CancellationToken.None);
                }
                // The server closed first: answer its close.
                if (socket.State == WebSocketState.CloseReceived)
                    await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
            }
            catch (Exception)
            {
                // A failed send or close ends the receiving too, which reports the error unless closing.
                socket.Abort();
            }
            if (_closing)
                PostEnd(null, 1000, "");
        }

        private static HTTPResponse Answer(ClientWebSocket socket)
        {
            var status = socket.HttpStatusCode;
            // Unlike BestHTTP's response, this one has no headers or body, only the status code
            // and its enum name (101 gives "SwitchingProtocols"). A status of 0, when no HTTP
            // answer came, gives null.
            return status == 0 ? null : new HTTPResponse((int)status, status.ToString());
        }

        /// <summary>From the background: the last event, OnError if error is set, else OnClosed. Only the first end is raised.</summary>
        private void PostEnd(Exception error, ushort code, string message)
        {
            HTTPManager.Enqueue(() =>
            {
                if (_ended)
                    return;
                _ended = true;
                IsOpen = false;
                if (error != null)
                    OnError?.Invoke(this, error);
                else
                    OnClosed?.Invoke(this, code, message);
            });
        }
    }
}
