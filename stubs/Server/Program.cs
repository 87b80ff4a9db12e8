// Stand-in for the game's server: starts the server stand-in and runs until it is stopped (Ctrl+C).
// Usage: Server [ADDRESS]   (else GAME_SERVER_ADDRESS, else 127.0.0.1:8900)
using System;

namespace GameServer
{
	static class Program
	{
		static int Main(string[] args)
		{
			string address = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
			Server server = Server.Start(string.IsNullOrEmpty(address) ? Server.DefaultAddress : address);
			Console.WriteLine("server stand-in on http://" + server.Address + "/, state in " + server.StatePath);
			System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
			return 0;
		}
	}
}
