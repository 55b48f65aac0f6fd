// Part of the stand-in of the game server (not a rebuild): starts it on GAME_SERVER
// (default http://127.0.0.1:5080) and runs until Ctrl+C.

using System;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main()
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(url))
                url = "http://127.0.0.1:5080";
            var server = GameServer.Start(url);
            Console.WriteLine("Game server stand-in listening on " + server.BaseUrl + " (Ctrl+C stops it)");
            server.WaitForShutdown();
            server.Stop();
        }
    }
}
