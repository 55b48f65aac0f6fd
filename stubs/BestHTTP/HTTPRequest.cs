// Stand-in for the BestHTTP library's request and response, a small replacement over
// System.Net.WebSockets.ClientWebSocket (events raised on the frame loop): only what a socket's
// upgrade request shows the game, its proxy and the server's HTTP answer.
namespace BestHTTP
{
    public class HTTPRequest
    {
        /// <summary>Set before Open; null means no proxy.</summary>
        public HTTPProxy Proxy { get; set; }

        /// <summary>The server's answer to the upgrade, or null while there is none (no connection).</summary>
        public HTTPResponse Response { get; internal set; }
    }

    public class HTTPResponse
    {
        public int StatusCode { get; }
        public string Message { get; }

        internal HTTPResponse(int statusCode, string message)
        {
            StatusCode = statusCode;
            Message = message;
        }
    }
}
