// Stand-in for the game's server: starts it on 127.0.0.1:9009 (or the prefix given) until stdin closes or Ctrl+C.
using System;
using System.Threading;

namespace TelsaFen.GameServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			var server = new Server();
			server.Start(args.Length > 0 ? args[0] : Server.DefaultPrefix);
			Console.WriteLine("Game server stand-in listening on " + (args.Length > 0 ? args[0] : Server.DefaultPrefix));
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
			new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Set(); }) { IsBackground = true }.Start();
			stop.Wait();
			server.Stop();
		}
	}
}
