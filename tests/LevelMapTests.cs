/*
 * Drives the level map and the bonus level through a Session, which is seeded with saved prefs as
 * alternating key and value strings and runs text commands that return printed output for the
 * assertions to search. Results, Prefs and FirstGroupDone build those pref lists, and
 * FirstGroupDone puts the hero at map position 5 with full results on levels 0 to 4. WalkTo steps
 * the hero right until it stands at a named chest. Material reads a map mesh's material name,
 * which is how star counts and bonus lock state show. Each test opens its own Session inside a
 * using block and checks the prefs it leaves behind.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class LevelMapTests
	{
		/// <summary>Saved results of a level: coins, kills and runes.</summary>
		private static string[] Results(int levelId, int coins, int kills, int runes)
		{
			// Gives three key and value pairs, six strings in all; for example Results(0, 60, 4,
			// 3) gives "LevelResults.0.CoinsResult", "60", then the kill and rune pairs for level
			// 0.
			return new[] { "LevelResults." + levelId + ".CoinsResult", coins.ToString(), "LevelResults." + levelId + ".KillResult", kills.ToString(),
				"LevelResults." + levelId + ".RunesResult", runes.ToString() };
		}

		private static string[] Prefs(params string[][] parts)
		{
			System.Collections.Generic.List<string> all = new System.Collections.Generic.List<string>();
			// Parts are appended in argument order, so each key stays directly before its value
			// only if every part has an even length.
			foreach (string[] part in parts) all.AddRange(part);
			return all.ToArray();
		}

		/// <summary>Map position 5 with three stars on levels 1 to 5, plus the given prefs.</summary>
		private static string[] FirstGroupDone(params string[] more)
		{
			// The group is the five level ids 0 to 4; AGroupShortOfAStarKeepsItsBonusLevelShut
			// repeats it with 11 kills instead of 12 on level 4, which leaves the bonus level
			// shut.
			return Prefs(new[] { "CurrentLevelMapPositionIndex", "5" }, Results(0, 60, 4, 3), Results(1, 61, 8, 3), Results(2, 60, 19, 3),
				Results(3, 60, 17, 3), Results(4, 60, 12, 3), more);
		}

		/// <summary>Walks the hero right in short steps until its grab box holds the named object.</summary>
		private static void WalkTo(Session game, string name)
		{
			GrabBox grabBox = GameObject.Find("Player").GetComponentInChildren<GrabBox>();
			// Takes at most 200 steps of 0.1 s each and stops as soon as the grab box holds the
			// named chest; the null check comes first because the box holds nothing between
			// chests.
			for (int i = 0; i < 200 && (grabBox.Chest == null || grabBox.Chest.name != name); i++) game.Do("axis Horizontal 1 0.1");
			// Fails if the step limit ran out before the named chest was reached.
			Assert.Equal(name, grabBox.Chest.name);
		}

		private static string Material(string mesh)
		{
			return GameObject.Find(mesh).GetComponent<MeshRenderer>().material.name;
		}

		[Fact]
		public void TheHeroWalksToTheNextLevelAndPlayLoadsIt()
		{
			using (Session game = new Session(Prefs(new[] { "CurrentLevelMapPositionIndex", "1" }, Results(0, 60, 0, 3))))
			{
				// The hero's z is 20 times the saved position index: index 1 gives z 20 here, and
				// index 2 gives z 40 in the next test.
				Assert.Contains("Hero at (0.0, 0.0, 20.0)", game.Do("load levelmap", "pos Hero"));
				Assert.Equal("LevelStars5", Material("Level1Mesh"));
				Assert.Equal("LevelStars0", Material("Level2Mesh"));

				// One second after the click the hero is still walking (z 30.2 of 40), so no level
				// popup is open yet.
				string shown = game.Do("click Level2", "wait 1", "pos Hero", "texts");
				Assert.Contains("Hero at (0.0, 0.0, 30.2)", shown);
				Assert.DoesNotContain("LevelTitle", shown);

				// After another 1.5 s the hero has reached z 40; only then does the title popup
				// open, and PlayButton loads that level's scene.
				shown = game.Do("wait 1.5", "pos Hero", "texts", "click PlayButton");
				Assert.Contains("Hero at (0.0, 0.0, 40.0)", shown);
				Assert.Contains("LevelTitle: Level 2", shown);
				Assert.Contains("Loaded scene level_2", shown);
			}
		}

		[Fact]
		public void AnEarlierLevelOpensAtOnceALockedOneDoesNothing()
		{
			using (Session game = new Session(Prefs(new[] { "CurrentLevelMapPositionIndex", "2" }, Results(0, 60, 4, 1))))
			{
				// Level4 lies ahead of the hero and Level9 is further on; neither click moves the
				// hero or opens a popup.
				string shown = game.Do("load levelmap", "click Level4", "click Level9", "texts", "pos Hero");
				Assert.DoesNotContain("LevelTitle", shown);
				Assert.Contains("Hero at (0.0, 0.0, 40.0)", shown);

				// Level1 lies behind the hero, so its popup opens at once without a walk; with 1
				// of 3 runes, RunesStar is not shown.
				shown = game.Do("click Level1", "texts", "pos CoinsStar", "pos KillsStar", "pos RunesStar", "click PlayButton");
				Assert.Contains("LevelTitle: Level 1", shown);
				Assert.Contains("CoinsResult: 60 / 60", shown);
				Assert.Contains("KillsResult: 4 / 4", shown);
				Assert.Contains("RunesResult: 1 / 3", shown);
				Assert.Contains("CoinsStar at", shown);
				Assert.Contains("KillsStar at", shown);
				Assert.Contains("no object RunesStar", shown);
				Assert.Contains("Loaded scene level_1", shown);
			}
		}

		[Fact]
		public void EscapeClosesThePopupThenGoesToTheMenuAndTheCameraPans()
		{
			using (Session game = new Session())
			{
				// A horizontal axis value of 1 held for 1 s pans the camera's z from 20 to 120; 5
				// s at -1 brings it back only to 20, where it stops.
				string shown = game.Do("load levelmap", "pos MapCamera", "axis Horizontal 1 1", "pos MapCamera", "axis Horizontal -1 5", "pos MapCamera");
				Assert.Contains("MapCamera at (60.0, 40.0, 20.0)", shown);
				Assert.Contains("MapCamera at (60.0, 40.0, 120.0)", shown);
				// Carriage returns are stripped so that the final output line can be matched
				// whatever line endings are used.
				Assert.EndsWith("MapCamera at (60.0, 40.0, 20.0)\n", shown.Replace("\r", ""));
				// Dragging the mouse 200 pixels to the right moves the camera from z 20 to 60.
				Assert.Contains("MapCamera at (60.0, 40.0, 60.0)", game.Do("mouse 100 300 down", "mouse 300 300 drag", "mouse 300 300 up", "pos MapCamera"));

				// With the popup open, the first Escape only closes it; the second Escape, with
				// nothing open, loads main_menu.
				shown = game.Do("click Level1", "wait 3", "press Escape", "texts");
				Assert.DoesNotContain("LevelTitle", shown);
				Assert.DoesNotContain("Loaded scene", shown);
				Assert.Contains("Loaded scene main_menu", game.Do("press Escape"));
			}
		}

		[Fact]
		public void ThreeStarsOnAGroupOpenItsBonusLevelAndGiveItsKeyOnce()
		{
			// BL1C2 at 0 shows BonusStar2, while BL1C3 at 1 and a missing BL1C1 show no star.
			using (Session game = new Session(FirstGroupDone("BL1C2", "0", "BL1C3", "1")))
			{
				string shown = game.Do("load levelmap", "click Bonus1", "pos BonusStar1", "pos BonusStar2", "pos BonusStar3");
				Assert.Equal("BonusOpen", Material("Bonus1Mesh"));
				Assert.Equal("BonusLocked", Material("Bonus2Mesh"));
				// The first map load with a complete group grants exactly one bonus key.
				Assert.Equal(1, PlayerPrefs.GetInt("BonusLevelKeysNumber"));
				Assert.Contains("no object BonusStar1", shown);
				Assert.Contains("BonusStar2 at", shown);
				Assert.Contains("no object BonusStar3", shown);

				Assert.Contains("Loaded scene BonusProtLevel1", game.Do("click BonusGoButton"));
				game.Do("load levelmap");
				// Loading the map again does not grant a second key for the same group.
				Assert.Equal(1, PlayerPrefs.GetInt("BonusLevelKeysNumber"));
			}
		}

		[Fact]
		public void AGroupShortOfAStarKeepsItsBonusLevelShut()
		{
			string[][] group = { new[] { "CurrentLevelMapPositionIndex", "5" },
				Results(0, 60, 4, 3), Results(1, 60, 8, 3), Results(2, 60, 19, 3), Results(3, 60, 17, 3), Results(4, 60, 11, 3) };
			using (Session game = new Session(Prefs(group)))
			{
				string shown = game.Do("load levelmap", "click Bonus1", "texts", "pos BonusGoButton");
				Assert.Equal("BonusLocked", Material("Bonus1Mesh"));
				Assert.Contains("BonusNotAvailableFrom: 1", shown);
				Assert.Contains("BonusNotAvailableTo: 5", shown);
				Assert.Contains("no object BonusGoButton", shown);
				// A shut bonus level writes no key count at all.
				Assert.False(PlayerPrefs.HasKey("BonusLevelKeysNumber"));
			}
		}

		[Fact]
		public void AKeyOpensAChestAndTheGoalPaysForItAndTheMapShowsItsStar()
		{
			// One key is already held and KeyReceived0 is set, so the map load later on leaves the
			// key count at 0 after the chest spends it.
			using (Session game = new Session(FirstGroupDone("KeyReceived0", "1", "BonusLevelKeysNumber", "1")))
			{
				game.Do("load BonusProtLevel1", "wait 2");
				WalkTo(game, "BonusChest1");
				// Opening the chest spends the key (1 to 0) and shows the reward of 30 coins and 1
				// rune.
				string shown = game.Do("press K", "wait 1", "texts");
				Assert.Contains("KeysNumber: 0", shown);
				Assert.Contains("BonusCoins: 30", shown);
				Assert.Contains("BonusRunes: 1", shown);

				// Walking right for 3 s reaches the goal, which adds the reward to the saved
				// totals, writes BL1C1 as 0 and loads the level map.
				shown = game.Do("click GetBonusOk", "axis Horizontal 1 3", "wait 2", "prefs Coins", "prefs Runes", "prefs BL1C1", "prefs BonusLevelKeysNumber");
				Assert.Contains("Loaded scene levelmap", shown);
				Assert.Contains("Coins = 130", shown);
				Assert.Contains("Runes = 11", shown);
				Assert.Contains("BL1C1 = 0", shown);
				Assert.Contains("BonusLevelKeysNumber = 0", shown);
				// Closing the reward dialog must leave the game running at normal speed.
				Assert.Equal(1f, Time.timeScale);

				// BL1C1 is now 0, so the map shows the star for chest 1 and not for chest 2.
				shown = game.Do("click Bonus1", "pos BonusStar1", "pos BonusStar2");
				Assert.Contains("BonusStar1 at", shown);
				Assert.Contains("no object BonusStar2", shown);
			}
		}

		[Fact]
		public void WithoutKeysTheDialogOpensAndTheAdGivesOne()
		{
			using (Session game = new Session("BonusLevelKeysNumber", "0"))
			{
				game.Do("load BonusProtLevel1", "wait 2");
				WalkTo(game, "BonusChest1");
				// With no keys, K opens the no-keys dialog and gives no reward.
				string shown = game.Do("press K", "wait 1", "texts");
				Assert.Contains("NoKeysText", shown);
				Assert.DoesNotContain("BonusCoins", shown);

				// Watching the ad adds one key and saves it at once.
				shown = game.Do("click WatchAdButton", "texts", "prefs BonusLevelKeysNumber");
				Assert.Contains("KeysNumber: 1", shown);
				Assert.Contains("GetKeyText", shown);
				Assert.DoesNotContain("NoKeysText", shown);
				Assert.Contains("BonusLevelKeysNumber = 1", shown);

				shown = game.Do("click GetKeyOk", "press K", "wait 1", "texts");
				Assert.Contains("KeysNumber: 0", shown);
				Assert.Contains("BonusCoins: 30", shown);
			}
		}

		[Fact]
		public void TheGoalPaysOnlyForTheChestsOpenedThisVisit()
		{
			// Chest 1 counts as already opened (BL1C1 at 0), so only chests 2 and 3 can pay on
			// this visit.
			using (Session game = new Session("BL1C1", "0", "BonusLevelKeysNumber", "3", "Coins", "500", "Runes", "0"))
			{
				game.Do("load BonusProtLevel1", "wait 2");
				WalkTo(game, "BonusChest2");
				game.Do("press K", "wait 1", "click GetBonusOk");
				WalkTo(game, "BonusChest3");
				// Two chests at 30 coins and 1 rune each give 500 + 60 = 560 coins and 0 + 2 = 2
				// runes, and use 2 of the 3 keys.
				string shown = game.Do("press K", "wait 1", "click GetBonusOk", "texts", "axis Horizontal 1 3", "wait 2",
					"prefs Coins", "prefs Runes", "prefs BL1C2", "prefs BL1C3", "prefs BonusLevelKeysNumber");
				Assert.Contains("KeysNumber: 1", shown);
				Assert.Contains("Coins = 560", shown);
				Assert.Contains("Runes = 2", shown);
				Assert.Contains("BL1C2 = 0", shown);
				Assert.Contains("BL1C3 = 0", shown);
				Assert.Contains("BonusLevelKeysNumber = 1", shown);
			}
		}
	}
}
