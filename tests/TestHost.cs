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
	}
}
