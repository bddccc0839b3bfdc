using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// The scenes the start program builds when the engine loads them, with only the objects their jobs need.
	/// </summary>
	public static class Scenes
	{
		private static readonly Dictionary<string, Action> _builders = new Dictionary<string, Action>
		{
			{ "boot", BootScene.Create },
			{ "level_15", BossScene.Create },
			{ "main_menu", MainMenuScene.Create },
			{ "BonusProtLevel1", BonusLevelScene.Create },
			{ "level_1", LevelScene.Create },
			{ "levelmap", LevelMapScene.Create },
			{ "login", LoginScene.Create },
		};

		private static bool _registered;

		public static void Register()
		{
			if (_registered) return;
			_registered = true;
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (_builders.TryGetValue(scene.name, out Action build)) build();
				else Console.WriteLine("no scene " + scene.name);
			};
		}
	}
}
