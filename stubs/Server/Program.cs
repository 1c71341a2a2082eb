// Stand-in for the betting server: `dotnet run --project stubs/Server -- --port 5443`. Its console takes the server's
// side of the jobs, one command a line (see Help); each calls the area's method that the tests call.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Server.Areas;

namespace Server
{
	public static class Program
	{
		const string Help =
			"commands: operator UID TEXT (the operator writes in chat UID) | operators on|off | live EVENT STATE COMMENT\n" +
			"          (a live event changes) | coefficient BET K (a bet's coefficient moves) | update APPTYPE ACTUAL MINIMAL\n" +
			"          (a new build is published)";

		public static void Main(string[] args)
		{
			int port = 5443;
			for (int i = 0; i < args.Length - 1; i++)
				if (args[i] == "--port")
					port = int.Parse(args[i + 1]);
			ServerApp server = ServerApp.Start(port);
			Console.WriteLine("Betting server stand-in listening on https://127.0.0.1:" + server.Port);
			if (ConsoleIsOurs())
			{
				Console.WriteLine(Help);
				// The console is read on a thread of its own, so that Ctrl+C ends the server while a line is awaited.
				new Thread(() => ReadCommands(server.Api)) { IsBackground = true }.Start();
			}
			server.WaitForShutdown();
		}

		/// <summary>
		/// Whether the server may read its console: a pipe or a file, or the terminal while the server is the terminal's
		/// foreground job (the shell stops a job in the background that sets up or reads the terminal).
		/// </summary>
		static bool ConsoleIsOurs()
		{
			if (Console.IsInputRedirected)
				return true;
			try
			{
				return tcgetpgrp(0) == getpgrp();
			}
			catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
			{
				return true;
			}
		}

		[DllImport("libc")]
		static extern int tcgetpgrp(int fd);

		[DllImport("libc")]
		static extern int getpgrp();

		static void ReadCommands(Api api)
		{
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0)
					continue;
				try
				{
					Console.WriteLine(Run(api, words) ?? "ok");
				}
				catch (Exception e)
				{
					Console.WriteLine("!! " + words[0] + ": " + e.Message);
				}
			}
		}

		static string Run(Api api, string[] words)
		{
			T Area<T>() => api.Areas.OfType<T>().Single();
			string Rest(int from) => string.Join(" ", words.Skip(from));
			long Number(int at) => long.Parse(words[at], CultureInfo.InvariantCulture);
			switch (words[0])
			{
				case "operator" when words.Length > 2:
					Area<Helpdesk>().OperatorWrites(Number(1), Rest(2));
					return null;
				case "operators" when words.Length == 2 && (words[1] == "on" || words[1] == "off"):
					Area<Helpdesk>().SetOperatorsOnline(words[1] == "on");
					return null;
				case "live" when words.Length > 3:
					return "modify date " + Area<Events>().ChangeLiveEvent(Number(1), Rest(3), Number(2));
				case "coefficient" when words.Length == 3:
					Area<Carts>().SetCoefficient(Number(1), double.Parse(words[2], CultureInfo.InvariantCulture));
					return null;
				case "update" when words.Length == 4:
					Area<Content>().PublishUpdate(words[1], words[2], words[3]);
					return null;
				default:
					return Help;
			}
		}
	}
}
