// Stand-in for the BestHTTP library's WebSocket extension interface, a small replacement over
// System.Net.WebSockets.ClientWebSocket (events raised on the frame loop): extensions are
// accepted and not used.
namespace BestHTTP.WebSocket.Extensions
{
    public interface IExtension
    {
    }
}
