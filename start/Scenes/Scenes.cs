using System;
using System.IO;
using UnityEngine;

namespace Start
{
	/// <summary>Registers every scene and prefab the game loads by name with the engine stand-in.</summary>
	public static class Scenes
	{
		/// <summary>The account server the Account object is pointed at.</summary>
		public static string ServerAddress = "http://127.0.0.1";

		public static string LanguageTablePath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Data", "Localization.csv"); }
		}

		public static void RegisterAll()
		{
			Engine.RegisterScene("MainMenu", MainMenuScene.Build);
			Engine.RegisterScene("Debug", DebugScene.Build);
			Prefabs.RegisterAll();
			MapScene.RegisterAll();
			TutorialScene.Register();
			OnlineScene.RegisterAll();
		}
	}
}
