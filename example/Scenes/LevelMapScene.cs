using System;
using System.Reflection;
using BansheeGz.BGSpline.Components;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The level map: a button and a mesh per level laid along z, one path cursor per map position (path k ends
	/// at level k + 1's mesh), the hero on the current path's start, the three bonus buttons, the drag camera,
	/// the level results popup and the bonus level popup.
	/// </summary>
	public static class LevelMapScene
	{
		public const int LevelCount = 45;
		/// <summary>Map positions 0..14: LevelMapManager.IncrementCurrentLevelMapPositionIndex stops at 14.</summary>
		public const int PositionCount = 15;
		public const float LevelSpacing = 20f;
		public const float HeroSpeed = 10f;

		public static void Create()
		{
			Transform canvas = Obj("Canvas").transform;
			Transform map = Obj("Map").transform;

			string[] names = new string[LevelCount];
			for (int i = 0; i < LevelCount; i++) names[i] = "level_" + (i + 1);
			Add<LevelNames>(Obj("LevelNames"), "_levelNames", names);
			GameData.Skills(Obj("SkillsManager"));

			Add<LevelMapAudioClipsReferences>(Obj("LevelMapAudio"), "_click", Add<AudioSource>(Obj("ClickSound")));
			GameObject startGame = Obj("LoadLevelSound");
			Add<AudioSource>(startGame);
			Add<LevelMapLoadLevelAudioClipReference>(startGame);

			// Level meshes, each with the particle effect of a passed level.
			MeshRenderer[] levels = new MeshRenderer[LevelCount];
			for (int i = 0; i < LevelCount; i++)
			{
				GameObject level = Obj("Level" + (i + 1) + "Mesh", map, new Vector3(0f, 0f, LevelSpacing * (i + 1)));
				levels[i] = Add<MeshRenderer>(level);
				Add<ParticleSystem>(Obj("PassedEffect", level.transform));
			}

			// The hero stands at the start of the current position's path, where the cursor follower holds it.
			int position = Mathf.Clamp(LevelMapManager.CurrentLevelMapPositionIndex, 0, PositionCount - 1);
			Transform start = Obj("MapStart", map, Vector3.zero).transform;
			GameObject hero = Obj("Hero", map, position == 0 ? start.position : levels[position - 1].transform.position);
			Add<PlayerMeshReferences>(hero, "_animator", Add<Animator>(hero), "_mesh", hero);

			BGCcCursorChangeLinear[] cursors = new BGCcCursorChangeLinear[PositionCount];
			for (int i = 0; i < PositionCount; i++)
			{
				cursors[i] = Add<BGCcCursorChangeLinear>(Obj("Path" + i, map), "_points",
					new[] { i == 0 ? start : levels[i - 1].transform, levels[i].transform }, "_speed", HeroSpeed, "_target", hero.transform);
				cursors[i].enabled = false;
			}

			Material[] starMaterials = new Material[8];
			for (int i = 0; i < starMaterials.Length; i++) starMaterials[i] = new Material { name = "LevelStars" + i };

			// Bonus meshes: child 1 is the effect shown once the bonus level is open.
			MeshRenderer[] bonusMeshes = new MeshRenderer[3];
			for (int i = 0; i < bonusMeshes.Length; i++)
			{
				GameObject bonus = Obj("Bonus" + (i + 1) + "Mesh", map, new Vector3(5f, 0f, LevelSpacing * (5 * i + 5)));
				bonusMeshes[i] = Add<MeshRenderer>(bonus);
				Obj("Base", bonus.transform);
				GameObject effect = Obj("OpenEffect", bonus.transform, default(Vector3), i == 0);
				Add<ParticleSystem>(effect);
			}

			// The results popup of a level, with Play (its listener is set when the popup opens).
			GameObject levelPopup = Obj("LevelPopup", canvas);
			Add<UILevelCompleted>(Obj("UILevelCompleted", canvas),
				"_levelCompletedPopupWrap", levelPopup,
				"_coinsStarIcon", Image("CoinsStar", levelPopup.transform).gameObject,
				"_timeStarIcon", Image("KillsStar", levelPopup.transform).gameObject,
				"_runesStarIcon", Image("RunesStar", levelPopup.transform).gameObject,
				"_coinsResultGoalText", Text("CoinsResult", levelPopup.transform),
				"_timeResultGoalText", Text("KillsResult", levelPopup.transform),
				"_runesResultGoalText", Text("RunesResult", levelPopup.transform),
				"_titleText", Text("LevelTitle", levelPopup.transform),
				"_loadLevelButton", Button("PlayButton", levelPopup.transform));
			Button("LevelPopupClose", levelPopup.transform, () => levelPopup.SetActive(false));

			// The bonus level popup: stars for opened chests, go and close.
			GameObject bonusPopup = Obj("BonusLevelPopup", canvas, default(Vector3), false);
			BonusLevelGo bonusLevelGo = Add<BonusLevelGo>(Obj("BonusLevelGo", canvas), "wrap", bonusPopup,
				"star1", Image("BonusStar1", bonusPopup.transform).gameObject,
				"star2", Image("BonusStar2", bonusPopup.transform).gameObject,
				"star3", Image("BonusStar3", bonusPopup.transform).gameObject);
			Button("BonusGoButton", bonusPopup.transform, bonusLevelGo.GoToLVL);
			Button("BonusCloseButton", bonusPopup.transform, bonusLevelGo.Deinitiate);

			GameObject notAvailable = Obj("BonusNotAvailable", canvas, default(Vector3), false);
			Text("BonusNotAvailableText", notAvailable.transform, "Get three stars on every level from");
			Text firstLevel = Text("BonusNotAvailableFrom", notAvailable.transform);
			Text lastLevel = Text("BonusNotAvailableTo", notAvailable.transform);
			Button("BonusNotAvailableClose", notAvailable.transform, () => notAvailable.SetActive(false));

			GameObject manager = Obj("LevelMapManager");
			Add<AudioSource>(manager);
			LevelMapManager levelMap = Add<LevelMapManager>(manager,
				"_cursorChangeLinears", cursors,
				"_levelMeshRenderers", levels,
				"_unlockedMaterialsWithStars", starMaterials,
				"bonusLevelGo", bonusLevelGo,
				"bonusLevelRends", bonusMeshes,
				"bonusLevelMaterials", new[] { new Material { name = "BonusLocked" }, new Material { name = "BonusOpen" } },
				"bonusLevelNotAvailable", notAvailable,
				"bonusLevelNotAvailableLVL1", firstLevel,
				"bonusLevelNotAvailableLVL2", lastLevel,
				"GoLVL", levelPopup,
				"LLL", Add<LoadingSceneManagerSelector>(manager));

			for (int i = 0; i < LevelCount; i++)
			{
				int number = i + 1;
				Button("Level" + number, canvas, () => levelMap.OnLevelMapButtonClick(number));
			}
			GameObject[] bonusButtons = new GameObject[3];
			for (int i = 0; i < bonusButtons.Length; i++)
			{
				int number = i + 1;
				bonusButtons[i] = Button("Bonus" + number, canvas, () => levelMap.OnBonusLevelMapButtonClick(number)).gameObject;
			}
			Set(levelMap, "bonusLevelButtons", bonusButtons);

			GameObject camera = Obj("MapCamera", null, new Vector3(60f, 40f, 0f));
			camera.tag = "MainCamera";
			Add<Camera>(camera);
			Add<LevelMapDragCamera>(camera, "KeyboardTranslatingSpeed", 100f, "MouseTranslatingSpeed", 100f, "ggg", levelPopup,
				"_HBorder", Border(LevelSpacing, LevelSpacing * LevelCount));
		}

		/// <summary>LevelMapDragCamera's private MinMaxPosition, as the scene file holds it.</summary>
		private static object Border(float min, float max)
		{
			Type type = typeof(LevelMapDragCamera).GetNestedType("MinMaxPosition", BindingFlags.NonPublic);
			return System.Activator.CreateInstance(type, min, max);
		}

	}
}
