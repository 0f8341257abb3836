// Stand-in for the game's web server, started by hand: `dotnet run --project stubs/GameServer [port]` (or env PORT;
// default 5080) serves http://127.0.0.1:<port>/ until Ctrl+C; point the game at it with GAME_SERVER_URL.
using System;
using System.Threading;

namespace StandIn.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORT");
            using GameServer server = GameServer.Start(string.IsNullOrEmpty(p) ? 5080 : int.Parse(p));
            server.Log = Console.WriteLine;
            Console.WriteLine("GameServer listening on " + server.BaseUrl + " (Ctrl+C stops)");
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.Wait();
        }
    }
}
