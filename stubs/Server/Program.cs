// Stand-in for the game's servers: starts GameServer on the port given (default 5080) until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
	class Program
	{
		static void Main(string[] args)
		{
			GameServer server = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 5080);
			Console.WriteLine("Game server stand-in on " + server.Url + " (Ctrl+C stops it)");
			ManualResetEvent stop = new ManualResetEvent(false);
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.WaitOne();
			server.Stop();
		}
	}
}
