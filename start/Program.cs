using System;
using System.Text;

namespace Start
{
	/// <summary>
	/// dotnet run --project start [-- SCENE]: starts the account server stand-in (unless
	/// GAME_SERVER_ADDRESS names one), loads MainMenu (or SCENE) and reads console commands from
	/// standard input, one a line. GAME_PREFS names the preferences file.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			Console.InputEncoding = Encoding.UTF8;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS");
			if (string.IsNullOrEmpty(server))
				server = AccountServer.Start();
			Host host = new Host(server);
			Console.Write(host.Start(args.Length > 0 ? args[0] : "MainMenu"));
			string line;
			while (!host.Quitting && (line = Console.ReadLine()) != null)
				Console.Write(host.Run(line));
			Console.Write(host.Shutdown());
			return 0;
		}
	}
}
