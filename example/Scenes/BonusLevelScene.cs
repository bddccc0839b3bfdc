using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The first bonus level: a level's common parts, three key-locked chests (BL1C1..BL1C3) on the path,
	/// the keys counter and the key, no-key, no-ad and reward popups, and the goal that pays for the chests
	/// and sends the hero back to the map.
	/// </summary>
	public static class BonusLevelScene
	{
		public const int BonusLevelNumber = 1;

		/// <summary>
		/// The goal counts the bonus level as its group's last level (id 4): the map index is already past it,
		/// so the finish does not move the map, and with nothing collected it saves no level result.
		/// </summary>
		public const int LevelId = 4;

		public static void Create()
		{
			LevelParts parts = LevelScene.Common(LevelId);
			Add<UnityAdsInitializer>(Obj("UnityAdsInitializer"));
			parts.Goal.transform.position = new Vector3(22f, 1f, 0f);

			Transform canvas = parts.Canvas;
			Text("KeysLabel", canvas, "Keys");
			Text keys = Text("KeysNumber", canvas);

			GameObject bonusPopup = Obj("GetBonusPopup", canvas, default(Vector3), false);
			Text coins = Text("BonusCoins", bonusPopup.transform);
			Text runes = Text("BonusRunes", bonusPopup.transform);
			Button("GetBonusOk", bonusPopup.transform, () => bonusPopup.SetActive(false));

			GameObject noKeysPopup = Obj("NoKeysPopup", canvas, default(Vector3), false);
			Text("NoKeysText", noKeysPopup.transform, "No keys left. Watch an ad to get one?");
			Button("NoKeysClose", noKeysPopup.transform, () => noKeysPopup.SetActive(false));

			GameObject noAdsPopup = Obj("NoAdsPopup", canvas, default(Vector3), false);
			Text("NoAdsText", noAdsPopup.transform, "No ad is ready, try again later");
			Button("NoAdsClose", noAdsPopup.transform, () => noAdsPopup.SetActive(false));

			GameObject getKeyPopup = Obj("GetKeyPopup", canvas, default(Vector3), false);
			Text("GetKeyText", getKeyPopup.transform, "You got a key!");
			Button("GetKeyOk", getKeyPopup.transform, () => getKeyPopup.SetActive(false));

			BonusLevelController controller = Add<BonusLevelController>(Obj("BonusLevelController"),
				"GetBonusUI", bonusPopup, "NoKeysUI", noKeysPopup, "NoAdsUI", noAdsPopup, "GetKeyUI", getKeyPopup,
				"coinsText", coins, "runesText", runes, "textKeysNumber", keys);
			Button("WatchAdButton", noKeysPopup.transform, controller.ShowAd);

			for (int i = 1; i <= 3; i++) Chest(parts.World, i, controller);

			// At the goal the results go straight back to the map.
			Add<UILevelCompleted>(Obj("UILevelCompleted", canvas), "isBonusLevel", true,
				"_levelCompletedPopupWrap", Obj("LevelCompletedPopup", canvas));
		}

		/// <summary>
		/// A chest on the path: a trigger on the chest layer, which the hero's grab box meets, with its cap; once
		/// opened it goes to the Default layer, out of the grab box's reach.
		/// </summary>
		private static void Chest(Transform world, int number, BonusLevelController controller)
		{
			GameObject chest = Obj("BonusChest" + number, world, new Vector3(6f * number - 2f, 0.5f, 0f));
			chest.layer = LevelScene.ChestLayer;
			Box(chest, Vector3.one, true);
			GameObject cap = Obj("Cap", chest.transform, new Vector3(0f, 0.5f, 0f));
			Add<BonusChestController>(chest, "myUniqueName", "BL" + BonusLevelNumber + "C" + number,
				"bonusLevelController", controller, "MyCap", cap);
		}
	}
}
