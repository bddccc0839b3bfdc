/*
 * Plays the main menu and the features it leads to through Session command strings, then reads
 * scene objects, PlayerPrefs and singletons such as EnergyManager, PremiumManager and
 * LanguageManager to confirm each result. Each scenario opens its own Session, sometimes with
 * name/value pairs, and each Do call runs its commands in order and returns the text they
 * produced, which the tests search. Some steps call manager methods or a private static event
 * directly. Tests that change process-wide state, such as the language or a static event listener,
 * undo it in finally blocks.
 */
using System;
using System.Reflection;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class MainMenuExtrasTests
	{
		/// <summary>
		/// GameObject.Find returns null for a missing or inactive object, so this throws in that
		/// case instead of returning null.
		/// </summary>
		private static T Get<T>(string name) where T : Component
		{
			return GameObject.Find(name).GetComponent<T>();
		}

		/// <summary>
		/// Writes a time in the same ToBinary-as-text form that the tests read back with
		/// Convert.ToInt64 and DateTime.FromBinary.
		/// </summary>
		private static string Binary(DateTime time)
		{
			return time.ToBinary().ToString();
		}

		[Fact]
		public void Job12_SoundTogglesSwitchTheirIconAndAreSavedOnLeavingSettings()
		{
			using (Session game = new Session())
			{
				game.Do("load main_menu", "click SettingsButton", "click MusicButton", "click AmbientButton");
				Assert.Equal("MusicOff", Get<Image>("MusicButton").sprite.name);
				Assert.Equal("SoundOn", Get<Image>("SoundButton").sprite.name);
				Assert.Equal("AmbientOff", Get<Image>("AmbientButton").sprite.name);
				// Toggling only changes the icons; the saved music volume still reads 0 until the
				// settings screen is left.
				Assert.Contains("musicVolume = 0", game.Do("prefs musicVolume"));
				string shown = game.Do("click SettingsBackButton", "prefs musicVolume", "prefs soundVolume", "prefs ambientVolume");
				// Leaving settings saves the muted channels as -80 and the untouched sound channel
				// as 0.
				Assert.Contains("musicVolume = -80\nsoundVolume = 0\nambientVolume = -80", shown.Replace("\r", ""));

				game.Do("load main_menu", "click SettingsButton");
				Assert.Equal("MusicOff", Get<Image>("MusicButton").sprite.name);
				game.Do("click MusicButton");
				Assert.Equal("MusicOn", Get<Image>("MusicButton").sprite.name);
				game.Do("click SettingsBackButton");
				// Turning music back on and leaving saves 0; the default of 1 makes a missing key
				// fail this check.
				Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolume", 1f));
			}
		}

		[Fact]
		public void Job13_ALanguageSwitchChangesEveryLocalizedTextIsMarkedAndSaved()
		{
			using (Session game = new Session())
			{
				try
				{
					game.Do("load main_menu");
					// The reference is taken before the switch, so the check below shows that this
					// existing label was rewritten in place.
					Text heroName = Get<Text>("HeroNameText");
					Assert.Contains("LanguageTitle: Language", game.Do("click SettingsButton", "click LanguageButton", "texts"));
					string shown = game.Do("click RuLanguageButton", "texts");
					Assert.Contains("LanguageTitle: Язык", shown);
					Assert.Contains("RateUsText: Нравится игра? Оцени её!", shown);
					Assert.Equal("Бьёрн", heroName.text);
					// The chosen language's label turns gold and the other labels grey.
					Assert.Equal(new Color(1f, 0.8f, 0f), Get<Text>("RuLanguageText").color);
					Assert.Equal(new Color(0.6f, 0.6f, 0.6f), Get<Text>("EnLanguageText").color);
					Assert.Equal("ru", PlayerPrefs.GetString("Language"));

					// Reloading main_menu keeps the chosen language.
					Assert.Contains("RateUsText: Нравится игра? Оцени её!", game.Do("load main_menu", "texts"));
					shown = game.Do("click SettingsButton", "click LanguageButton", "click CsLanguageButton", "texts");
					Assert.Contains("LanguageTitle: Jazyk", shown);
					Assert.Equal(new Color(1f, 0.8f, 0f), Get<Text>("CsLanguageText").color);
					Assert.Equal(new Color(0.6f, 0.6f, 0.6f), Get<Text>("RuLanguageText").color);

					// The level scene also uses the language chosen in the menu.
					shown = game.Do("load level_1", "texts");
					Assert.Contains("ChapterTitle: Kapitola I", shown);
					Assert.Contains("RopeInfoText: Skoč a chyť se lana, W ho pustí", shown);
				}
				finally
				{
					// Resets the static LanguageManager even when an assertion fails, so later
					// tests start in English.
					LanguageManager.Instance.ChangeLanguage("en");
				}
			}
		}

		[Fact]
		public void Job14_HandednessAndQualityAreSavedAndTheTutorialsCanBeShownAgain()
		{
			// Both tutorial values start at 1 so that the reset to 0 further down can be seen.
			using (Session game = new Session("TutorialJump", "1", "TutorialRune", "1"))
			{
				ControlsType? raised = null;
				// Captures the last ControlsType raised by the static event; opening the controls
				// screen raises the current type.
				Action<ControlsTypeChangedArgs> listener = args => raised = args.ControlsType;
				Controls.OnControlsTypeChanged += listener;
				try
				{
					game.Do("load main_menu", "click SettingsButton", "click ControlsButton");
					Assert.Equal(ControlsType.RightHanded, raised);
					game.Do("click LeftHandedButton");
					Assert.Equal(ControlsType.LeftHanded, raised);
					// Left-handed is stored as 0.
					Assert.Equal(0, PlayerPrefs.GetInt("ControlsType", -1));
				}
				finally
				{
					// Without this, the static event would keep this listener and its captured
					// variable alive into later tests.
					Controls.OnControlsTypeChanged -= listener;
				}

				game.Do("click ControlsBackButton", "click QualityHighButton");
				// High quality maps to level 4 and low to 0, and only the chosen toggle is on; the
				// low choice survives a scene reload.
				Assert.Equal(4, QualitySettings.level);
				Assert.True(Get<Toggle>("QualityHighButton").isOn);
				Assert.False(Get<Toggle>("QualityMediumButton").isOn);
				game.Do("click QualityLowButton", "load main_menu", "click SettingsButton");
				Assert.Equal(0, QualitySettings.level);
				Assert.True(Get<Toggle>("QualityLowButton").isOn);

				game.Do("click ShowTutorialsButton");
				Assert.Equal(0, PlayerPrefs.GetInt("TutorialJump", -1));
				Assert.Equal(0, PlayerPrefs.GetInt("TutorialRune", -1));

				// ContinueButton and a three-second wait put the level's controls on screen. With
				// left-handed controls the attack button sits at the bottom-left anchor at 160,160
				// and the jump button at 360,120.
				game.Do("load level_1", "click ContinueButton", "wait 3");
				RectTransform attack = Get<RectTransform>("AttackButton");
				Assert.Equal(new Vector2(160f, 160f), attack.anchoredPosition);
				Assert.Equal(Vector2.zero, attack.anchorMin);
				Assert.Equal(new Vector2(360f, 120f), Get<RectTransform>("JumpButton").anchoredPosition);
			}
		}

		[Fact]
		public void Job15_TheEnergyBarCountsDownAndTheAdRefillsIt()
		{
			using (Session game = new Session("CurrentEnergy", "2"))
			{
				// Starts at two energy with the restore time ten minutes away; the timer may tick
				// below 10:00 before the texts are read, which is why the pattern also accepts
				// 09:5x.
				PlayerPrefs.SetString("EnergyRestoreDateTime", Binary(DateTime.Now.AddMinutes(10)));
				string shown = game.Do("load main_menu", "texts");
				Assert.Contains("EnergyCountText: 2", shown);
				Assert.Matches("EnergyTimerText: (09:5\\d|10:00)", shown);
				Assert.True(Get<Button>("AddEnergyButton").interactable);

				// With energy below the maximum, EnergyButton opens the refill popup; after the
				// refill it no longer does.
				Assert.Contains("NoEnergyText: Need energy?", game.Do("click EnergyButton", "texts"));
				// The rewarded ad fills energy to 5, sets the timer to 00:00, closes the popup and
				// disables the add button.
				shown = game.Do("click RefillEnergyAdButton", "texts");
				Assert.Contains("Ad shown: rewardedVideo", shown);
				Assert.Contains("EnergyCountText: 5", shown);
				Assert.Contains("EnergyTimerText: 00:00", shown);
				Assert.DoesNotContain("NoEnergyText", shown);
				Assert.False(Get<Button>("AddEnergyButton").interactable);
				Assert.Equal(5, PlayerPrefs.GetInt("CurrentEnergy"));
				Assert.DoesNotContain("NoEnergyText", game.Do("click EnergyButton", "texts"));
			}
		}

		[Fact]
		public void EnergyRunsOutOneAtATimeAndTheCountdownStartsAtTheFirstSpend()
		{
			using (Session game = new Session())
			{
				game.Do("load main_menu");
				EnergyManager energy = EnergyManager.Instance;
				// On a fresh session the first spend sets the restore time about twenty minutes
				// ahead.
				energy.DecreaseEnergy();
				DateTime restore = energy.EnergyRestoreDateTime;
				Assert.InRange((restore - DateTime.Now).TotalMinutes, 19.9, 20.0);
				// Five more spends bring the count to zero and leave the restore time from the
				// first spend unchanged.
				for (int i = 0; i < 5; i++) energy.DecreaseEnergy();
				Assert.Equal(0, energy.CurrentEnergy);
				Assert.Equal(restore, energy.EnergyRestoreDateTime);
				string shown = game.Do("wait 1", "texts");
				Assert.Contains("EnergyCountText: 0", shown);
				Assert.Matches("EnergyTimerText: 19:5\\d", shown);
				Assert.Equal(0, PlayerPrefs.GetInt("CurrentEnergy", -1));
			}
		}

		[Fact]
		public void EnergyComesBackForTheTimeAwayUpToTheMaximum()
		{
			// The restore time is 45 minutes in the past. With 20-minute steps, one energy returns
			// at -45, -25 and -5, so 1 becomes 4. The next restore then falls at away+60, 15
			// minutes from now, which shows as 14:xx or 15:00.
			DateTime away = DateTime.Now.AddMinutes(-45);
			using (Session game = new Session("CurrentEnergy", "1"))
			{
				PlayerPrefs.SetString("EnergyRestoreDateTime", Binary(away));
				string shown = game.Do("load main_menu", "texts");
				Assert.Contains("EnergyCountText: 4", shown);
				Assert.Equal(away.AddMinutes(60), EnergyManager.Instance.EnergyRestoreDateTime);
				Assert.Matches("EnergyTimerText: 1[45]:\\d\\d", shown);
			}
			// Starting from 3, the same time away would pass 5, so energy stops at the maximum and
			// the timer shows 00:00.
			using (Session game = new Session("CurrentEnergy", "3"))
			{
				PlayerPrefs.SetString("EnergyRestoreDateTime", Binary(away));
				string shown = game.Do("load main_menu", "texts");
				Assert.Contains("EnergyCountText: 5", shown);
				Assert.Contains("EnergyTimerText: 00:00", shown);
			}
		}

		[Fact]
		public void Job16_TheStoreRefusesUnpaidPremiumAndACompletedPurchasePaysWithThePopup()
		{
			using (Session game = new Session())
			{
				// Pressing buy without a completed payment is refused and leaves the coins at 100.
				string shown = game.Do("load main_menu", "click PremiumButton", "texts", "click BuyPremiumButton", "wait 1", "texts");
				Assert.Contains("PremiumTitle: Premium: unlimited energy, 1000 coins and 50 runes", shown);
				Assert.Contains("Billing: premium purchase refused (not paid)", shown);
				Assert.Contains("CoinsText: 100\n", shown.Replace("\r", ""));
				Assert.False(PremiumManager.Instance.IsPremium);

				// The store's purchase-complete callback, which only the test calls.
				PremiumManager.Instance.OnPurchaseComplete();
				// After the callback, the reward popup replaces both the premium screen and the
				// energy display.
				shown = game.Do("wait 0.1", "texts");
				Assert.Contains("PremiumRewardText: Thank you! 1000 coins and 50 runes are yours.", shown);
				Assert.DoesNotContain("PremiumTitle", shown);
				Assert.DoesNotContain("EnergyCountText", shown);
				// After OK, coins are 100+1000 and runes 10+50, and the premium flag is saved as
				// 1.
				shown = game.Do("wait 61", "click PremiumRewardOkButton", "texts");
				Assert.Contains("CoinsText: 1100", shown);
				Assert.Contains("RunesText: 60", shown);
				Assert.DoesNotContain("PremiumRewardText", shown);
				Assert.Equal(1, PlayerPrefs.GetInt("IsPremium"));

				// A premium player sees no energy counter, and a spend leaves energy at 5.
				Assert.DoesNotContain("EnergyCountText", game.Do("load main_menu", "texts"));
				EnergyManager.Instance.DecreaseEnergy();
				Assert.Equal(5, EnergyManager.Instance.CurrentEnergy);
			}
		}

		/// <summary>The level's finish event, as LevelManager raises it (LevelNumber is one-based).</summary>
		private static void FinishLevel(int levelNumber)
		{
			// Reads the private static OnLevelCompleted delegate by reflection and invokes it, so
			// its subscribers run as they would after a real finish; this throws if the field
			// holds no delegate.
			Delegate completed = (Delegate)typeof(LevelManager).GetField("OnLevelCompleted", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			// The next scene name is level_ plus levelNumber+1; the remaining arguments are fixed
			// result values that these tests do not check.
			completed.DynamicInvoke(new LevelCompletedActionArgs(levelNumber, "level_" + (levelNumber + 1), 0, 0, 60, 0, 1, 0, 3));
		}

		[Fact]
		public void ThePremiumScreenOpensOnceAfterLevelElevenAndOnGoPremium()
		{
			using (Session game = new Session("CurrentEnergy", "2"))
			{
				game.Do("load main_menu");
				// Finishing level 10 does not queue the premium screen, but finishing level 11
				// does.
				FinishLevel(10);
				Assert.False(PremiumManager.Instance.PremiumPopupQuery);
				FinishLevel(11);
				Assert.True(PremiumManager.Instance.PremiumPopupQuery);
				// Loading main_menu shows the queued screen and clears the flag, and finishing
				// level 12 does not queue it again.
				Assert.Contains("PremiumTitle", game.Do("load main_menu", "texts"));
				Assert.False(PremiumManager.Instance.PremiumPopupQuery);
				FinishLevel(12);
				Assert.DoesNotContain("PremiumTitle", game.Do("load main_menu", "texts"));

				// GoPremiumButton reloads main_menu with the premium screen open and leaves
				// GoPremium saved as 0.
				string shown = game.Do("click EnergyButton", "click GoPremiumButton", "wait 0.1", "texts");
				Assert.Contains("Loaded scene main_menu", shown);
				Assert.Contains("PremiumTitle", shown);
				Assert.Equal(0, PlayerPrefs.GetInt("GoPremium", -1));
			}
		}

		[Fact]
		public void Job17_RateUsPromptHandsLaterCloseAndRateToRateUs()
		{
			using (Session game = new Session())
			{
				Assert.Contains("RateUsText", game.Do("load main_menu", "texts"));
				// Later hides the prompt and sets the next ask time 24 hours ahead.
				Assert.DoesNotContain("RateUsText", game.Do("click RateLaterButton", "texts"));
				DateTime ask = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("RateUsAskDateTime")));
				Assert.InRange((ask - DateTime.Now).TotalHours, 23.9, 24.0);
				Assert.DoesNotContain("RateUsText", game.Do("load main_menu", "texts"));

				// Moving the ask time one minute into the past brings the prompt back.
				PlayerPrefs.SetString("RateUsAskDateTime", Binary(DateTime.Now.AddMinutes(-1)));
				Assert.Contains("RateUsText", game.Do("load main_menu", "texts"));
				// Close ends the prompt for good without opening a link.
				string shown = game.Do("click RateCloseButton", "texts");
				Assert.DoesNotContain("OpenURL", shown);
				Assert.Equal(1, PlayerPrefs.GetInt("RateUsDone"));
				Assert.DoesNotContain("RateUsText", game.Do("load main_menu", "texts"));
			}
			using (Session game = new Session())
			{
				// Rate opens the store page and also marks the prompt as done.
				string shown = game.Do("load main_menu", "click RateButton", "texts");
				Assert.Contains("OpenURL market://details?id=com.example.game", shown);
				Assert.DoesNotContain("RateUsText", shown);
				Assert.Equal(1, PlayerPrefs.GetInt("RateUsDone"));
			}
		}

		[Fact]
		public void Job18_PauseSchedulesTheLocalizedRemindersOnceAndResumeCancelsThem()
		{
			// This is the prefix of the plugin calls that the Session reports while on the Android
			// platform.
			const string Plugin = "Android net.agasper.unitynotification.UnityNotificationManager.";
			using (Session game = new Session())
			{
				// Pausing with the chest unopened schedules reminders 1 and 3 but not 4. It also
				// sets NotConfigured to 1, so a second pause schedules nothing.
				string shown = game.Do("platform Android", "load main_menu", "pause on");
				Assert.Contains(Plugin + "SetNotification(1, ", shown);
				Assert.Contains("\"The village needs you!\", \"Enemies are gathering.", shown);
				Assert.Contains(Plugin + "SetNotification(3, ", shown);
				Assert.DoesNotContain("SetNotification(4, ", shown);
				Assert.DoesNotContain("Exception", shown);
				Assert.Equal(1, PlayerPrefs.GetInt("NotConfigured"));
				Assert.DoesNotContain("SetNotification", game.Do("pause on"));

				// Resuming cancels all scheduled reminders and clears NotConfigured, so the next
				// pause schedules again.
				Assert.Contains(Plugin + "CancelAllScheduledNotifications()", game.Do("pause off"));
				Assert.Equal(0, PlayerPrefs.GetInt("NotConfigured"));
				try
				{
					// With the chest opened and Russian chosen, the next pause also schedules
					// reminder 4 with its Russian text.
					shown = game.Do("click ChestButton", "wait 1", "click SettingsButton", "click LanguageButton", "click RuLanguageButton", "pause on");
					Assert.Contains(Plugin + "SetNotification(4, ", shown);
					Assert.Contains("\"Сундук готов!\"", shown);
					Assert.DoesNotContain("Exception", shown);
				}
				finally
				{
					LanguageManager.Instance.ChangeLanguage("en");
				}
			}
		}

		[Fact]
		public void Job19_DragTurnsTheHeroATapPlaysAVoiceLineTheBackdropFollowsTheSeasonAndLinksOpen()
		{
			// A LastPlayedLevelId of 20 selects the season 1 backdrop checked below.
			using (Session game = new Session("LastPlayedLevelId", "20"))
			{
				// A 40-pixel horizontal drag leaves the hero at 340 degrees around y.
				game.Do("load main_menu", "mouse 900 500 down", "mouse 940 500 drag", "mouse 940 500 up");
				Transform hero = GameObject.Find("Hero").transform;
				Assert.Equal(340f, hero.eulerAngles.y, 1);
				// A press and release without movement counts as a tap; it sets the FeedbackMenu
				// animator flag and plays a HeroVoice clip.
				game.Do("mouse 900 500 down", "mouse 900 500 up", "wait 0.4");
				Assert.True(PlayerMeshReferences.Instance.Animator.GetBool("FeedbackMenu"));
				Assert.StartsWith("HeroVoice", GameObject.Find("HeroTurntable").GetComponent<AudioSource>().lastPlayed.name);

				// With the premium screen open, the same drag turns the premium viking instead and
				// leaves the hero at 340.
				game.Do("click PremiumButton", "mouse 900 500 down", "mouse 940 500 drag", "mouse 940 500 up");
				Assert.Equal(340f, hero.eulerAngles.y, 1);
				Assert.Equal(320f, GameObject.Find("PremiumViking").transform.localEulerAngles.y, 1);
				game.Do("mouse 900 500 down", "mouse 900 500 up");
				Assert.Equal("VikingShout0", Get<AudioSource>("PremiumViking").lastPlayed.name);

				// Only the season 1 platforms, canvas background, log sprite and log shadow are
				// present.
				Assert.NotNull(GameObject.Find("Season1Platforms(Clone)"));
				Assert.Null(GameObject.Find("Season0Platforms(Clone)"));
				Assert.Equal("Season1CanvasBackground(Clone)", GameObject.Find("Canvas").transform.GetChild(0).name);
				Assert.Equal("Log1", Get<Image>("LogImage").sprite.name);
				Assert.True(GameObject.Find("LogShadow1").activeSelf);
				Assert.Null(GameObject.Find("LogShadow0"));

				string shown = game.Do("click PremiumBackButton", "click SettingsButton", "click DevelopersButton", "click DevelopersSiteButton");
				Assert.Contains("OpenURL https://example.com/developers", shown);
			}
		}

		[Fact]
		public void Job42_CheatsPayAndOpenLevelsTheOverlayShowsFpsAndSceneAndPrefsCanBeWiped()
		{
			using (Session game = new Session())
			{
				// The gold cheat adds 10000 coins and 200 runes (100→10100, 10→210). The level
				// cheat moves the map to index 5 and saves level results such as a kill result of
				// 12 for index 4.
				string shown = game.Do("load main_menu", "click CheatGoldButton", "click CheatLevelButton", "wait 0.3", "texts");
				Assert.Contains("CoinsText: 10100", shown);
				Assert.Contains("RunesText: 210", shown);
				Assert.Contains("FPSText: 50", shown);
				Assert.Contains("SceneNameText: main_menu", shown);
				Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevelMapPositionIndex"));
				Assert.Equal(12, PlayerPrefs.GetInt("LevelResults.4.KillResult"));

				// Deleting prefs reloads main_menu with the starting wallet of 100 coins.
				shown = game.Do("click DeletePrefsButton", "wait 0.1", "texts");
				Assert.Contains("Loaded scene main_menu", shown);
				Assert.Contains("CoinsText: 100\n", shown.Replace("\r", ""));
				Assert.False(PlayerPrefs.HasKey("CurrentLevelMapPositionIndex"));

				// Moves the hero right for half a second; the debug overlay prints the player's
				// position in the same default float format that this string concatenation
				// produces.
				shown = game.Do("load level_1", "click ContinueButton", "wait 3", "axis Horizontal 1 0.5", "texts");
				Vector3 hero = GameObject.Find("Player").transform.position;
				Assert.Contains("DebugPositionX: " + hero.x + "\nDebugPositionY: " + hero.y + "\n", shown.Replace("\r", ""));
				Assert.DoesNotContain("Exception", shown);
			}
		}
	}
}
