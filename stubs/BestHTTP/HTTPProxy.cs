// Stand-in for the BestHTTP library's proxy settings, a small replacement over
// System.Net.WebSockets.ClientWebSocket (events raised on the frame loop): the socket hands the
// address and credentials to a System.Net.WebProxy.
using System;

namespace BestHTTP
{
    public class HTTPProxy
    {
        public Uri Address { get; }
        public Credentials Credentials { get; }

        /// <summary>isTransparent is accepted and not used.</summary>
        public HTTPProxy(Uri address, Credentials credentials, bool isTransparent)
        {
            Address = address;
            Credentials = credentials;
        }
    }

    public class Credentials
    {
        public string UserName { get; }
        public string Password { get; }
    }
}
