using System.IO;
using Start;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Starts the host on a fresh engine with its own preferences file, as a user starts the program.</summary>
	public static class TestHost
	{
		static string server;

		/// <summary>prefs: lines "TYPE\tKEY\tVALUE" (empty for a new user).</summary>
		public static Host Start(string prefs = "", string scene = "MainMenu")
		{
			Engine.Reset();
			// The server's request counters are static: a call cut off by the reset would leave them counting.
			Server.handlingRoutines = false;
			Server.currentRoutines = Server.maxRoutines = 0;
			string path = Path.Combine(Path.GetTempPath(), "game-test-" + System.Guid.NewGuid().ToString("N") + ".prefs");
			File.WriteAllText(path, prefs);
			PlayerPrefs.Reload(path);
			if (server == null)
				server = AccountServer.Start();
			Host host = new Host(server);
			host.Start(scene);
			return host;
		}

		public const string EnglishTutorialDone = "string\tSelectedLanguage\tEnglish\nint\tTutorialCompleted\t1\n";

		/// <summary>Starts again with the preferences the last run saved.</summary>
		public static Host Restart(string scene = "MainMenu")
		{
			return Start(File.ReadAllText(PlayerPrefs.FilePath), scene);
		}

		/// <summary>Multiplayer, then the register panel filled in and sent.</summary>
		public static string Register(Host host, string user, string email, string password, string confirm)
		{
			host.Run("click MultiplayerButton");
			host.Run("click RegisterButton");
			host.Run("type RegisterPanel/Username " + user);
			host.Run("type RegisterPanel/Email " + email);
			host.Run("type RegisterPanel/Password " + password);
			host.Run("type RegisterPanel/ConfirmPassword " + confirm);
			host.Run("click RegisterPanel/RegisterButton");
			return host.Run("show");
		}

		/// <summary>Registers and logs in a new user with password "pw" (logging out whoever was in).</summary>
		public static Host NewUser(Host host, string user)
		{
			if (Account.Instance.GetLoggedIn())
				host.Run("key Escape");
			Register(host, user, user + "@example.org", "pw", "pw");
			host.Run("click PopUp/LoginButton");
			return host;
		}

		/// <summary>A returning user with a new account, logged in: the multiplayer garage.</summary>
		public static Host LoggedIn(string user)
		{
			return NewUser(Start(EnglishTutorialDone), user);
		}

		/// <summary>Logs out and logs the user (password "pw") back in.</summary>
		public static void LogIn(Host host, string user)
		{
			host.Run("key Escape");
			host.Run("type LoginPanel/Username " + user);
			host.Run("type LoginPanel/Password pw");
			host.Run("click LoginPanel/LoginButton");
		}

		/// <summary>A single-player match from the level selection (the mode picked when given), the tanks in.</summary>
		public static Host StartMatch(Host host, string mode = null)
		{
			host.Run("click SinglePlayerButton");
			host.Run("click SelectButton");
			if (mode != null)
				host.Run("click " + mode);
			host.Run("click StartButton");
			// The tanks come in two seconds after the map.
			host.Run("wait 3");
			return host;
		}

		/// <summary>Types the text into the open chat window and sends it.</summary>
		public static string Say(Host host, string text)
		{
			host.Run("type Typing " + text);
			host.Run("submit Typing");
			return host.Run("show");
		}
	}
}
