// Stand-in for the betting server: `dotnet run --project stubs/Server -- --port 5443`.
using System;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 5443;
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
			ServerApp server = ServerApp.Start(port);
			Console.WriteLine("Betting server stand-in listening on https://127.0.0.1:" + server.Port);
			server.WaitForShutdown();
		}
	}
}
