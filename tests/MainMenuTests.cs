/*
 * Checks main_menu rules by sending click, press, wait and load commands through Session, then
 * reading the returned text, the active objects and PlayerPrefs. Each test opens its own Session,
 * often with name/value pairs that set the starting wallet, skill levels, quests or chest state.
 * The same names are read back from PlayerPrefs afterwards. Active tells whether an object is
 * present and active, and Quests builds the three-quest setup used by the daily-quest tests.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 3 to 11 in the main_menu scene, then the rules they rest on.</summary>
	public class MainMenuTests
	{
		/// <summary>
		/// GameObject.Find only finds active objects, so false means the object is missing or
		/// inactive.
		/// </summary>
		private static bool Active(string name) { return GameObject.Find(name) != null; }

		/// <summary>
		/// Sets the three quest slots to types 0, 1 and 4 with the given progress counts, as
		/// name/value pairs for Session.
		/// </summary>
		private static string[] Quests(int count0, int count1, int count2)
		{
			return new[] { "CurrentDailyQuests[0].DailyQuestsTypeId", "0", "DailyQuests[0].CurrentCount", count0.ToString(),
				"CurrentDailyQuests[1].DailyQuestsTypeId", "1", "DailyQuests[1].CurrentCount", count1.ToString(),
				"CurrentDailyQuests[2].DailyQuestsTypeId", "4", "DailyQuests[2].CurrentCount", count2.ToString() };
		}

		[Fact]
		public void ButtonsSwitchScreensAndEscapeGoesBackThenToTheExitPrompt()
		{
			using (Session game = new Session())
			{
				// Opening a screen hides StartScreen; Escape goes back, and Escape on StartScreen
				// opens the exit prompt.
				game.Do("load main_menu", "click SkillsButton");
				Assert.True(Active("SkillsScreen"));
				Assert.False(Active("StartScreen"));
				game.Do("press Escape");
				Assert.True(Active("StartScreen"));
				Assert.False(Active("SkillsScreen"));
				Assert.Contains("ExitQuestion: Leave the game?", game.Do("press Escape", "texts"));
				Assert.False(Active("StartScreen"));
				Assert.Contains("Application quit", game.Do("click ExitYesButton"));
			}
		}

		[Fact]
		public void TheWalletStartsAt100And10AndFollowsEveryChange()
		{
			// With no starting values, the wallet shows 100 coins and 10 runes.
			using (Session game = new Session())
				Assert.Contains("CoinsText: 100\nRunesText: 10", game.Do("load main_menu", "texts"));
			using (Session game = new Session("Coins", "250", "Runes", "3"))
			{
				Assert.Contains("CoinsText: 250\nRunesText: 3", game.Do("load main_menu", "texts"));
				// BuyCoinsButton trades one rune for 100 coins at once, so 250/3 becomes 350/2.
				Assert.Contains("CoinsText: 350\nRunesText: 2", game.Do("click StoreButton", "click BuyCoinsButton", "texts"));
			}
		}

		[Fact]
		public void BuyingASkillLevelTakesItsCostAndSavesTheLevel()
		{
			using (Session game = new Session())
			{
				game.Do("load main_menu");
				Assert.True(Active("SkillsButtonHighlight"));
				// Raising the health skill from level 0 to 1 costs 2 runes (10→8); the screen then
				// shows a value of 8, +2 for the next level and a next cost of 4.
				string shown = game.Do("click SkillsButton", "click BuySkillButton0", "texts");
				Assert.Contains("RunesText: 8", shown);
				Assert.Contains("HealthSkillValue: 8\nHealthSkillNext: +2\nHealthSkillCost: 4", shown);
				Assert.Equal(1, PlayerPrefs.GetInt("HealthSkillLevel"));
				Assert.Equal(8, PlayerPrefs.GetInt("Runes"));
			}
		}

		[Fact]
		public void BuyingAWeaponNeedsThePreviousOneAndEquipsItOnTheMenuModel()
		{
			using (Session game = new Session("Coins", "1000"))
			{
				// SwordItemButton2 cannot be bought until sword 1 is owned.
				game.Do("load main_menu", "click WeaponsButton", "click SwordTabButton", "click SwordItemButton2");
				Assert.False(GameObject.Find("BuyWeaponButton").GetComponent<Button>().interactable);
				// Sword 1 costs 500 through the purchase popup (1000→500) and is equipped as type
				// 1, index 1 on the menu model's SwordHolder.
				game.Do("click SwordItemButton1", "click BuyWeaponButton");
				Assert.True(Active("PurchasePopup"));
				Assert.Contains("CoinsText: 500", game.Do("click PurchaseBuyButton", "texts"));
				Assert.False(Active("PurchasePopup"));
				Assert.Equal(1, PlayerPrefs.GetInt("SwordsPurchased[1]"));
				Assert.Equal(1, PlayerPrefs.GetInt("MainWeaponEquippedType"));
				Assert.Equal(1, PlayerPrefs.GetInt("MainWeaponEquippedIndex"));
				Assert.Equal("SwordHolder", GameObject.Find("MenuSword1(Clone)").transform.parent.name);
				Assert.Null(GameObject.Find("MenuAxe0(Clone)"));
				// Equipping another owned sword swaps the model and the saved index, and the
				// choice survives a reload.
				game.Do("click SwordItemButton0", "click EquipWeaponButton");
				Assert.NotNull(GameObject.Find("MenuSword0(Clone)"));
				Assert.Equal(0, PlayerPrefs.GetInt("MainWeaponEquippedIndex"));
				game.Do("click SwordItemButton1", "click EquipWeaponButton", "load main_menu");
				Assert.NotNull(GameObject.Find("MenuSword1(Clone)"));
			}
		}

		[Fact]
		public void HeroButtonsSwapTheHeroAndItsNameAndEveryHeroIsShownAsOwned()
		{
			using (Session game = new Session("Coins", "1200"))
			{
				// The two hero buttons step through the heroes and update the name and mesh.
				Assert.Contains("HeroNameText: Bjorn", game.Do("load main_menu", "texts"));
				Assert.Contains("HeroNameText: Astrid", game.Do("click NextHeroButton", "texts"));
				Assert.NotNull(GameObject.Find("CharacterMesh2(Clone)"));
				Assert.Null(GameObject.Find("CharacterMesh1(Clone)"));
				Assert.Contains("HeroNameText: Leif", game.Do("click PreviousHeroButton", "click PreviousHeroButton", "click PreviousHeroButton", "texts"));
				// Session reports "no button" when the target is absent; no price button exists,
				// so every hero is owned and the coins stay at 1200.
				Assert.Contains("no button HeroPriceButton", game.Do("click NextHeroButton", "click HeroPriceButton"));
				Assert.Equal(1200, PlayerPrefs.GetInt("Coins"));
			}
		}

		[Fact]
		public void TheChosenHeroIsLoadedAgainOnTheNextStartAndInTheLevel()
		{
			using (Session game = new Session())
			{
				// The chosen hero is kept across a main_menu reload, and its mesh is also used in
				// level_1.
				game.Do("load main_menu", "click NextHeroButton");
				Assert.Contains("HeroNameText: Astrid", game.Do("load main_menu", "texts"));
				Assert.NotNull(GameObject.Find("CharacterMesh2(Clone)"));
				game.Do("load level_1");
				Assert.NotNull(GameObject.Find("CharacterMesh2(Clone)"));
			}
		}

		[Fact]
		public void StoreTradesPayThroughThePurchasePopupOrAtOnce()
		{
			using (Session game = new Session())
			{
				// The coin pack waits for the popup: coins stay at 100 until PurchaseBuyButton
				// adds 600 for 5 runes (100/10→700/5).
				game.Do("load main_menu", "click StoreButton", "click BuyCoinsPackButton1");
				Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
				Assert.Contains("CoinsText: 700\nRunesText: 5", game.Do("click PurchaseBuyButton", "texts"));
				// Then 100 coins for 1 rune at once (800/4), 1 rune for 400 coins through the
				// popup (400/5), and 1 rune for 400 coins at once (0/6).
				Assert.Contains("CoinsText: 800\nRunesText: 4", game.Do("click BuyCoinsButton", "texts"));
				Assert.Contains("CoinsText: 400\nRunesText: 5", game.Do("click BuyRunesByCoinsButton", "click PurchaseBuyButton", "texts"));
				Assert.Contains("CoinsText: 0\nRunesText: 6", game.Do("click BuyRunesButton", "texts"));
				// With 0 coins, the popup does not open.
				game.Do("click BuyRunesByCoinsButton");
				Assert.False(Active("PurchasePopup"));
				// BuyCoinsButton belongs to the coins tab, so the runes tab hides it until the
				// coins tab is chosen again.
				Assert.Contains("no button BuyCoinsButton", game.Do("click StoreRunesTabButton", "click BuyCoinsButton"));
				Assert.True(Active("StoreRunes"));
				Assert.Contains("CoinsText: 100", game.Do("click StoreCoinsTabButton", "click BuyCoinsButton", "texts"));
			}
		}

		[Fact]
		public void DailyQuestsListProgressAndPayNothingUntilAllAreDone()
		{
			// Quest 0 is at 3 of 10, quest 1 at 100 of 100 and quest 2 at 0 of 5, so the reward is
			// refused and runes stay at 10.
			using (Session game = new Session(Quests(3, 100, 0)))
			{
				string shown = game.Do("load main_menu", "click DailyQuestsButton", "texts");
				Assert.Contains("DailyQuest0Text: Defeat 10 enemies\nDailyQuest0Count: 3/10", shown);
				Assert.Contains("DailyQuest1Text: Collect 100 coins\nDailyQuest1Done: Done", shown);
				Assert.Contains("DailyQuest2Count: 0/5", shown);
				game.Do("click TakeQuestsRewardButton");
				Assert.Equal(10, PlayerPrefs.GetInt("Runes"));
			}
			// A one-step quest, shown unfinished, then done: a refresh (the language) shows it done.
			using (Session game = new Session("CurrentDailyQuests[0].DailyQuestsTypeId", "2", "CurrentDailyQuests[1].DailyQuestsTypeId", "1"))
			{
				game.Do("load main_menu", "click DailyQuestsButton");
				Text done = GameObject.Find("DailyQuest0Done").GetComponent<Text>();
				// The unfinished Done label is drawn at alpha 0.4. After the count is set to 1
				// directly, choosing English again refreshes the list and the label reaches alpha
				// 1.
				Assert.Equal(0.4f, done.color.a);
				DailyQuestsManager.Instance.DailyQuests[0].CurrentCount = 1;
				game.Do("click DailyQuestsBackButton", "click SettingsButton", "click LanguageButton", "click EnLanguageButton");
				Assert.Equal(1f, done.color.a);
			}
		}

		[Fact]
		public void AllDailyQuestsDonePay6RunesOnceAndDrawANewSet()
		{
			// All three quests are at their targets, so the ready icon shows; taking the reward
			// twice pays 6 runes only once (10→16).
			using (Session game = new Session(Quests(10, 100, 5)))
			{
				game.Do("load main_menu");
				Assert.True(Active("DailyQuestsReadyIcon"));
				Image glow = GameObject.Find("DailyQuestsButtonGlow").GetComponent<Image>();
				game.Do("click DailyQuestsButton", "click TakeQuestsRewardButton", "click TakeQuestsRewardButton");
				Assert.Equal(16, PlayerPrefs.GetInt("Runes"));
				Assert.False(Active("DailyQuestsReadyIcon"));
				// The new set has counts of zero and three different types.
				int[] types = new int[3];
				for (int i = 0; i < 3; i++)
				{
					Assert.Equal(0, PlayerPrefs.GetInt("DailyQuests[" + i + "].CurrentCount"));
					types[i] = PlayerPrefs.GetInt("CurrentDailyQuests[" + i + "].DailyQuestsTypeId");
				}
				Assert.Equal(3, new System.Collections.Generic.HashSet<int>(types).Count);
				// After a short wait, the button glow has faded to alpha 0.
				game.Do("wait 0.2");
				Assert.Equal(0f, glow.color.a);
			}
		}

		[Fact]
		public void AFinishedAchievementPaysItsRunesOnce()
		{
			// With progress at 44 of 45, buying one skill level spends the last rune needed and
			// completes the achievement.
			using (Session game = new Session("Spend45RunesProgress", "44"))
			{
				game.Do("load main_menu", "click SkillsButton", "click BuySkillButton3", "click SkillsBackButton");
				Image glow = GameObject.Find("AchievementsButtonGlow").GetComponent<Image>();
				string shown = game.Do("click AchievementsButton", "texts");
				Assert.Contains("Spend45RunesCount: 45/45", shown);
				Assert.Contains("BuyAllSkillsCount: 1/29", shown);
				// Taking the reward leaves 11 runes and fades the glow. Afterwards the take button
				// is gone, also after a reload, and runes stay at 11.
				game.Do("click TakeSpend45RunesButton", "wait 0.2");
				Assert.Equal(11, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(0f, glow.color.a);
				Assert.Contains("no button TakeSpend45RunesButton", game.Do("click TakeSpend45RunesButton", "load main_menu", "click AchievementsButton", "click TakeSpend45RunesButton"));
				Assert.Equal(11, PlayerPrefs.GetInt("Runes"));
			}
		}

		[Fact]
		public void NothingCountsWhileSignedOut()
		{
			using (Session game = new Session())
			{
				// Loads the scene and steps frames by hand so that SocialManager can be switched
				// off before any click.
				SceneManager.LoadScene("main_menu");
				Host.Frame();
				GameObject.Find("SocialManager").SetActive(false);
				Host.Frame();
				// Runes are still spent (10→8), but no achievement progress is recorded and the
				// achievements button is disabled.
				game.Do("click SkillsButton", "click BuySkillButton0", "click SkillsBackButton");
				Assert.Equal(8, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(0, PlayerPrefs.GetInt("Spend45RunesProgress"));
				Assert.Equal(0, PlayerPrefs.GetInt("BuyAllSkillsProgress"));
				Assert.False(GameObject.Find("AchievementsButton").GetComponent<Button>().interactable);
			}
		}

		[Fact]
		public void TheReadyChestPaysDayOneAndStartsTheCountdownAndAnAdOpensItAgain()
		{
			using (Session game = new Session())
			{
				// Opening the ready chest on day 1 pays 10 coins and 0 runes, advances to day 2
				// and starts a 24-hour countdown that shows 23:59.
				string shown = game.Do("load main_menu", "click ChestButton", "wait 1.2", "texts");
				Assert.Contains("CoinsText: 110\nRunesText: 10", shown);
				Assert.Contains("ChestTimerText: 23:59", shown);
				Assert.Contains("ChestRewardCoinsText: 10\nChestRewardRunesText: 0", shown);
				Assert.Equal(2, PlayerPrefs.GetInt("BonusChestDayNumber"));
				// Opening it again during the countdown pays nothing.
				Assert.Contains("CoinsText: 110", game.Do("click ChestRewardThanksButton", "click ChestButton", "wait 1.2", "texts"));
				// Watching the chest ad opens it again for the same 10 coins without advancing the
				// day, and hides the ad button.
				game.Do("click ChestAdButton", "click WatchChestAdButton", "wait 1.2");
				Assert.Equal(120, PlayerPrefs.GetInt("Coins"));
				Assert.Equal(2, PlayerPrefs.GetInt("BonusChestDayNumber"));
				Assert.False(Active("ChestAdButton"));
			}
		}

		[Fact]
		public void TheChestDayRunsFrom1To7ThenStartsOver()
		{
			// Day 7 pays 70 coins and 2 runes (100→170, 10→12), and the next day is day 1.
			using (Session game = new Session("BonusChestDayNumber", "7"))
			{
				game.Do("load main_menu", "click ChestButton", "wait 1.2");
				Assert.Equal(170, PlayerPrefs.GetInt("Coins"));
				Assert.Equal(12, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(1, PlayerPrefs.GetInt("BonusChestDayNumber"));
			}
		}

		[Fact]
		public void TheChestCountsDownAndIsReadyOnceTheRestoreTimeHasPassed()
		{
			using (Session game = new Session("BonusChestIsReady", "0"))
			{
				// The countdown started 23.5 hours ago, so about 30 minutes of the 24 hours remain
				// and nothing is paid.
				PlayerPrefs.SetString("BonusChestRestoreStartDateTime", DateTime.Now.AddHours(-23.5).ToBinary().ToString());
				string shown = game.Do("load main_menu", "click ChestButton", "wait 1.2", "texts");
				Assert.Matches("ChestTimerText: 00:(29|30)", shown);
				Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
			}
			using (Session game = new Session("BonusChestIsReady", "0", "BonusChestDayNumber", "3"))
			{
				// The countdown started just over 24 hours ago, so the chest is ready again and
				// pays the day 3 amount of 30 coins.
				PlayerPrefs.SetString("BonusChestRestoreStartDateTime", DateTime.Now.AddHours(-24).AddSeconds(-1).ToBinary().ToString());
				game.Do("load main_menu", "click ChestButton", "wait 1.2");
				Assert.Equal(130, PlayerPrefs.GetInt("Coins"));
			}
		}

		[Fact]
		public void TooFewCoinsOpenTheNotEnoughCoinsPopupAndChargeNothing()
		{
			using (Session game = new Session())
			{
				// With only the starting 100 coins, buying axe 1 opens the not-enough-coins popup
				// instead of the purchase popup.
				game.Do("load main_menu", "click WeaponsButton", "click AxeItemButton1", "click BuyWeaponButton");
				Assert.True(Active("NotEnoughCoinsPopup"));
				Assert.False(Active("PurchasePopup"));
				Assert.Equal(100, PlayerPrefs.GetInt("Coins"));
				Assert.Equal(0, PlayerPrefs.GetInt("AxesPurchased[1]"));
			}
		}

		[Fact]
		public void TooFewRunesOpenTheNotEnoughRunesPopupAndDimTheSkillsButton()
		{
			// With 1 rune no skill is affordable, so the skills highlight is off and buying opens
			// the not-enough-runes popup.
			using (Session game = new Session("Runes", "1"))
			{
				game.Do("load main_menu");
				Assert.False(Active("SkillsButtonHighlight"));
				game.Do("click SkillsButton", "click BuySkillButton0");
				Assert.True(Active("NotEnoughRunesPopup"));
				Assert.Equal(1, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(0, PlayerPrefs.GetInt("HealthSkillLevel"));
			}
		}

		[Fact]
		public void ASkillAtItsMaxLevelShowsMaxAndCannotBeBought()
		{
			// Health tops out at level 4 and the other skills at level 5, so nothing can be bought
			// and the highlight stays off despite 50 runes.
			using (Session game = new Session("Runes", "50", "HealthSkillLevel", "4", "MeleeSkillLevel", "5", "RangedSkillLevel", "5",
				"RangedAmountSkillLevel", "5", "BonusSkillLevel", "5", "CoinsSkillLevel", "5"))
			{
				game.Do("load main_menu");
				Assert.False(Active("SkillsButtonHighlight"));
				string shown = game.Do("click SkillsButton", "click BuySkillButton0", "texts");
				Assert.Contains("no button BuySkillButton0", shown);
				// At level 4, health shows 14 (8 at level 1, plus 2 per level), an empty next
				// value and cost, and MAX.
				Assert.Contains("HealthSkillValue: 14\nHealthSkillNext: \nHealthSkillCost: \nHealthSkillMax: MAX", shown);
				Assert.Equal(50, PlayerPrefs.GetInt("Runes"));
			}
		}
	}
}
