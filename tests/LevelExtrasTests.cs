/*
 * Plays level_1 through Session commands and checks its hazards, pickups, popups, results, sounds
 * and platforms. Most tests start from Level, which opens a fresh session with the tutorial cards
 * marked seen plus any extra prefs, closes the chapter text and waits out the run-in. Put then
 * teleports the hero and stops it, so each check starts from a known spot. Results are read from
 * the string Do returns (texts, pos and prefs output), from PlayerPrefs, and from component state
 * found by object name. Handlers on static events are removed in finally, because those events
 * outlive the session.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 31 to 36 and 40 in `level_1` as the start program builds it, then the rules they rest on.</summary>
	public class LevelExtrasTests
	{
		/// <summary>The tutorial cards already seen, so that they do not pause the tests that pass them.</summary>
		private static readonly string[] Seen = { "TutorialJump", "1", "TutorialGate", "1", "TutorialRune", "1" };

		private static GameObject Hero { get { return GameObject.Find("Player"); } }

		private static Health Health { get { return Hero.GetComponent<Health>(); } }

		/// <summary>Loads the level, closes the chapter text and lets the hero run in.</summary>
		private static Session Level(params string[] prefs)
		{
			// Prefs are flat key, value pairs, so extra pairs such as "Runes", "1" are appended
			// after Seen and set up the save before loading.
			Session game = new Session(Seen.Concat(prefs).ToArray());
			game.Do("load level_1", "click ContinueButton", "wait 3");
			return game;
		}

		/// <summary>Sets the hero down at x (and y), at rest.</summary>
		private static void Put(float x, float y = 1f)
		{
			Hero.transform.position = new Vector3(x, y, 0f);
			// Zeroing the velocity stops motion from before the teleport from carrying the hero
			// past the spot.
			Hero.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}

		/// <summary>
		/// Counts the lines of texts output that start with HeartHalf, so 0 means no heart object
		/// is shown.
		/// </summary>
		private static int Hearts(string shown) { return shown.Split('\n').Count(line => line.StartsWith("HeartHalf")); }

		/// <summary>
		/// GameObject.Find skips inactive objects, so this is false both for a hidden object and
		/// for a removed one.
		/// </summary>
		private static bool Active(string name) { return GameObject.Find(name) != null; }

		/// <summary>Drops the hero into the water under the second pit and waits for the died popup.</summary>
		private static string Drown(Session game)
		{
			Put(170f, -9f);
			return game.Do("wait 3", "texts");
		}

		[Fact]
		public void Job31_SpikesHurtAPotionIsKeptForIAndTheCrateThrownOntoThePlateHoldsTheGateOpen()
		{
			using (Session game = Level())
			{
				Put(71.5f);
				// Walking right for 0.5 s from 71.5 runs into the spikes. One hit leaves 5 hearts,
				// and the spike sound is the last clip played.
				string shown = game.Do("axis Horizontal 1 0.5", "texts");
				Assert.Equal(5, Hearts(shown));
				Assert.Equal("spikes_hit", GameObject.Find("Spikes").GetComponent<AudioSource>().lastPlayed.name);

				Put(75.5f);
				Assert.Equal(5, Hearts(game.Do("axis Horizontal 1 0.4", "texts")));
				Assert.False(Active("HealPotion"));
				Assert.Equal(6, Hearts(game.Do("press I", "texts")));
				// The heal goes through DealDamage's restore event: the potion's sound and the healing aura at the hero.
				Assert.Equal(1, GameObject.Find("HealthPotion").GetComponent<AudioSource>().playCount);
				Assert.Equal(Hero.transform.position, GameObject.Find("HealingAura(Clone)").transform.position);

				Put(89f);
				// Next to the crate, K picks it up and a second K throws it. After 3 s it lies
				// between 102 and 105.75 on the plate, the gate sits at -1.6 and the plate shows
				// its PlateDown material.
				game.Do("axis Horizontal 1 0.5", "press K");
				Assert.True(CharacterBehaviorState.Instance.CarryingPickup);
				game.Do("press K", "wait 3");
				Assert.InRange(GameObject.Find("Crate").transform.position.x, 102f, 105.75f);
				Assert.Equal(-1.6f, GameObject.Find("Gate").transform.position.y, 2);
				Assert.Equal("PlateDown", GameObject.Find("PressurePlate").GetComponent<MeshRenderer>().material.name);
			}
		}

		[Fact]
		public void Job32_HeartsFallAtZeroTheDiedPopupShowsAndRunesBuyARespawnAtTheCheckpoint()
		{
			using (Session game = Level("Runes", "1"))
			{
				Put(67f);
				// The later respawn at (68, 1) shows that this walk from 67 passes the checkpoint
				// before the spikes hit once.
				string shown = game.Do("axis Horizontal 1 1.2", "texts");
				Assert.Equal(5, Hearts(shown));

				game.Do("wait 1");
				shown = Drown(game);
				Assert.Contains("DiedText: ", shown);
				Assert.Equal(0, Hearts(shown));
				Assert.Equal(0f, Time.timeScale);

				// The respawn spends the single rune (Runes goes from 1 to 0), refills the hearts
				// to 6 and restarts time.
				shown = game.Do("click RespawnRunesButton", "wait 0.1", "texts", "pos Player");
				Assert.Equal(6, Hearts(shown));
				Assert.Contains("Player at (68.0, 1.0, 0.0)", shown);
				Assert.DoesNotContain("DiedText", shown);
				Assert.Equal(0, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(1f, Time.timeScale);

				// No rune is left for a second one.
				Assert.Contains("DiedText: ", Drown(game));
				Assert.Contains("DiedText: ", game.Do("click RespawnRunesButton", "wait 0.1", "texts"));
				Assert.Equal(0, PlayerPrefs.GetInt("Runes"));
			}
		}

		[Fact]
		public void Job33_EscapePausesAndResumes()
		{
			using (Session game = Level())
			{
				string shown = game.Do("press Escape", "texts");
				Assert.Contains("PauseTitle: Level 1", shown);
				Assert.Equal(0f, Time.timeScale);
				// Pausing hides the on-screen Controls, and resuming shows them again.
				Assert.False(Active("Controls"));

				shown = game.Do("press Escape", "texts");
				Assert.DoesNotContain("PauseTitle", shown);
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Active("Controls"));
			}
		}

		[Fact]
		public void Job34_TheGoalRunsTheHeroOutSavesTheResultsShowsThePopupAndNextOrMenuLoad()
		{
			using (Session game = Level())
			{
				// A moment at (118, 6.5) picks up the one coin the results report, before the hero
				// is put just short of the goal at 200.
				Put(118f, 6.5f);
				game.Do("wait 0.1");
				Put(200f);
				// The prefs output joins the same string, so one Contains covers both the popup
				// and the saved best.
				string shown = game.Do("axis Horizontal 1 1", "wait 1", "texts", "prefs LevelResults.0.CoinsResult");
				Assert.True(Hero.transform.position.x > 205.5f);
				Assert.Contains("ResultsTitle: Level 1", shown);
				Assert.Contains("CoinsResult: 1 / 60", shown);
				Assert.Contains("KillsResult: 0 / 4", shown);
				Assert.Contains("RunesResult: 0 / 3", shown);
				Assert.Contains("LevelResults.0.CoinsResult = 1", shown);
				// One coin lifts the saved total from 100 to 101; in the best-results test, where
				// no coin is gained, it stays at 100.
				Assert.Equal(101, PlayerPrefs.GetInt("Coins"));
				Assert.Equal(1, LevelMapManager.CurrentLevelMapPositionIndex);
				Assert.Equal(0f, Time.timeScale);

				// The load the Next button asks for prints "no scene level_2", which shows that
				// the button requests the next level.
				Assert.Contains("no scene level_2", game.Do("click NextButton", "wait 0.1"));
			}
			// A second session checks that the popup's menu button leads to the level map.
			using (Session game = Level())
			{
				Put(200f);
				Assert.Contains("Loaded scene levelmap", game.Do("axis Horizontal 1 1", "wait 1", "click MenuButton", "wait 0.1"));
			}
		}

		[Fact]
		public void Job34_EveryCoinEnemyAndChestOfTheLevelEarnsTheThreeStars()
		{
			using (Session game = Level())
			{
				// Each enemy gets a 30-point hit; the 4 / 4 kills result below shows that every
				// one died.
				foreach (EnemyAI enemy in Host.FindAll<EnemyAI>()) Hero.GetComponent<DealDamage>().Attack(enemy.gameObject, 30, 0f, 0f);
				game.Do("wait 1.5");
				foreach (Collectible coin in Host.FindAll<Collectible>())
				{
					// Putting the hero on each coin for one short step collects it without walking
					// the level.
					Put(coin.transform.position.x, coin.transform.position.y);
					game.Do("wait 0.02");
				}
				foreach (Chest chest in Host.FindAll<Chest>())
				{
					Put(chest.transform.position.x - 1f);
					// At each chest, K is pressed twice a second apart; the 3 / 3 runes result
					// below relies on this.
					game.Do("press K", "wait 1", "press K", "wait 1");
				}
				Put(200f);
				string shown = game.Do("axis Horizontal 1 1", "wait 1", "texts", "pos CoinsStar", "pos KillsStar", "pos RunesStar");
				// Carriage returns are stripped so the multi-line match holds whatever line ending
				// the output uses.
				Assert.Contains("CoinsResult: 60 / 60\nCoinsMultiplied: x1: 60\nKillsResult: 4 / 4\nRunesResult: 3 / 3", shown.Replace("\r", ""));
				// pos prints "no object" for a star that is not found, so its absence means all
				// three stars are shown.
				Assert.DoesNotContain("no object", shown);
				Assert.Equal(new[] { 60, 4, 3 }, new[] { "Coins", "Kill", "Runes" }.Select(r => PlayerPrefs.GetInt("LevelResults.0." + r + "Result")));
			}
		}

		[Fact]
		public void Job35_AHintPausesUntilItsKeyIsShownOnceAndPopupsFadeInNearTheRopeAndThePlatform()
		{
			// This is a plain session with no tutorial marked seen, so the jump hint fires.
			using (Session game = new Session())
			{
				game.Do("load level_1", "click ContinueButton", "wait 3");
				Put(69f);
				string shown = game.Do("axis Horizontal 1 0.2", "texts");
				Assert.Contains("TutorialJumpText: Press W to jump over the spikes", shown);
				// At 69 the jump hint shows and stops time until its key is pressed.
				Assert.Equal(0f, Time.timeScale);

				// W pressed after a second clears the hint, and the jump lifts the hero above 2.
				// TutorialJump is saved as 1 so the hint is not shown again.
				shown = game.Do("wait 1", "press W", "wait 0.2", "texts");
				Assert.DoesNotContain("TutorialJumpText", shown);
				Assert.True(Hero.transform.position.y > 2f);
				Assert.Equal(1, PlayerPrefs.GetInt("TutorialJump"));

				Put(129f);
				game.Do("wait 0.5");
				Text info = GameObject.Find("HUD").GetComponentsInChildren<Text>().First(t => t.name == "RopeInfoText");
				// The rope text is fully opaque at 129 and fully faded at 136, where the hint
				// dialog is shown instead.
				Assert.Equal(1f, info.color.a);
				Put(136f);
				game.Do("wait 0.5");
				Assert.Equal(0f, info.color.a);
				Assert.True(Active("HintDialog"));

				// After the reload the seen jump hint's trigger is gone, while the unseen gate
				// hint's trigger remains.
				game.Do("load level_1");
				Assert.False(Active("JumpHintTrigger"));
				Assert.True(Active("GateHintTrigger"));
			}
		}

		[Fact]
		public void Job36_TheObeliskGivesItsRunesForAnAdOnce()
		{
			using (Session game = Level())
			{
				Put(122f);
				string shown = game.Do("axis Horizontal 1 0.2", "press K", "texts");
				Assert.Contains("RuneObeliskText", shown);

				shown = game.Do("click WatchAdButton", "wait 0.5", "texts");
				Assert.Contains("Ad shown: rewardedVideo", shown);
				Assert.Contains("RuneAddedNotice: +3 runes", shown);
				// The starting 10 runes plus the obelisk's 3 give 13.
				Assert.Equal(13, PlayerPrefs.GetInt("Runes"));
				Assert.False(GameObject.Find("RuneObeliskAd").GetComponent<RuneObelisk>().isAvailable);

				// After the reload the obelisk is used up: K opens no panel and the runes stay at
				// 13.
				game.Do("load level_1", "click ContinueButton", "wait 3");
				Put(122f);
				shown = game.Do("axis Horizontal 1 0.2", "press K", "texts");
				Assert.DoesNotContain("RuneObeliskText", shown);
				Assert.Equal(13, PlayerPrefs.GetInt("Runes"));
			}
		}

		[Fact]
		public void Job36_AnAdPaysOnlyTheObeliskItWasWatchedAt()
		{
			using (Session game = Level())
			{
				GameObject obelisk = GameObject.Find("RuneObeliskAd");
				// A copy at x 60 under the same parent is left unused, so the ad watched at 122
				// must pay 3 runes once and leave the copy available.
				GameObject other = UnityEngine.Object.Instantiate(obelisk, obelisk.transform.parent);
				other.transform.position = new Vector3(60f, 1.5f, 0f);
				Put(122f);
				game.Do("axis Horizontal 1 0.2", "press K", "click WatchAdButton", "wait 0.5");
				Assert.Equal(13, PlayerPrefs.GetInt("Runes"));
				Assert.True(other.GetComponent<RuneObelisk>().isAvailable);
			}
		}

		[Fact]
		public void Job40_SoundsAndEffectsFollowTheEvents()
		{
			// Level is not used here, because the check has to catch the run-in attack before its
			// 3 s pass.
			using (Session game = new Session(Seen))
			{
				AudioSource Sound(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

				// The run-in ends with an attack: its sound plays and the trail's mesh hides for its first 0.2 s.
				game.Do("load level_1", "click ContinueButton");
				GameObject trail = GameObject.Find("WeaponTrail").GetComponent<Xft.XWeaponTrail>().MeshObj;
				// This waits up to 4 s in 0.02 s steps for the trail mesh to hide.
				for (int i = 0; i < 200 && trail.activeSelf; i++) game.Do("wait 0.02");
				Assert.False(trail.activeSelf);
				Assert.Equal(1, Sound("Attack1").playCount);
				game.Do("wait 1.3", "press K");
				Assert.True(trail.activeSelf);
				// An attack plays one of two attack sounds, so the two counts are summed.
				Assert.Equal(2, Sound("Attack1").playCount + Sound("Attack2").playCount);

				Put(67.5f);
				game.Do("wait 0.1");
				Assert.Equal(1, Sound("CheckPointTorch").playCount);
				Assert.True(GameObject.Find("Checkpoint1").GetComponentInChildren<ParticleSystem>().isPlaying);

				Put(72f);
				game.Do("axis Horizontal 1 0.3");
				// Only the clip name's hurt_ prefix is checked.
				Assert.StartsWith("hurt_", Sound("HurtVoice").lastPlayed.name);

				Put(141f);
				game.Do("axis Horizontal 1 0.3");
				Assert.True(Sound("IceSliding").isPlaying);

				Drown(game);
				Assert.Equal(1, Sound("Defeat").playCount);
				game.Do("click RespawnAdButton");
				// Exactly one particle system under RespawnAuraPoint plays after the ad respawn.
				Assert.Equal(1, GameObject.Find("RespawnAuraPoint").GetComponentsInChildren<ParticleSystem>().Count(p => p.isPlaying));
			}
		}

		[Fact]
		public void HazardsSkipTheHeroWhileItIsInvulnerable()
		{
			using (Session game = Level())
			{
				Put(72f);
				game.Do("wait 0.1");
				Assert.Equal(50, Health.currentHealth);
				// One spike hit takes 60 down to 50 and leaves the hero invulnerable.
				Assert.True(Health.Invulnerable);

				// Past the spikes' own half-second rest, still invulnerable: no damage and no push.
				Put(70f);
				game.Do("wait 0.5");
				Put(72f);
				game.Do("wait 0.1");
				Assert.Equal(50, Health.currentHealth);
				Assert.Equal(72f, Hero.transform.position.x, 1);

				// Another 0.6 s ends invulnerability, so the next contact takes 10 more, from 50
				// to 40.
				Put(70f);
				game.Do("wait 0.6");
				Assert.False(Health.Invulnerable);
				Put(72f);
				game.Do("wait 0.1");
				Assert.Equal(40, Health.currentHealth);
			}
		}

		[Fact]
		public void DeathRespawnsAtTheLastCheckpointByAdAndRestartIsGatedByEnergy()
		{
			using (Session game = Level())
			{
				// Touching the checkpoints at 68 and then 156 makes 156 the last one, where the ad
				// respawn puts the hero.
				Put(68f);
				game.Do("wait 0.1");
				Put(156f);
				game.Do("wait 0.1");
				Drown(game);
				Assert.True(CharacterBehaviorState.Instance.Dead);

				string shown = game.Do("click RespawnAdButton", "wait 0.1", "pos Player");
				Assert.Contains("Player at (156.0, 1.0, 0.0)", shown);
				Assert.False(CharacterBehaviorState.Instance.Dead);
				// The ad respawn leaves the 10 runes untouched and restores 60 health.
				Assert.Equal(10, PlayerPrefs.GetInt("Runes"));
				Assert.Equal(60, Health.currentHealth);

				Drown(game);
				Assert.Contains("Loaded scene level_1", game.Do("click RestartButton", "wait 0.1"));
				// The restart reloads the level, and CurrentEnergy reads 3 afterwards.
				Assert.Equal(3, PlayerPrefs.GetInt("CurrentEnergy"));
			}
			using (Session game = new Session(Seen.Concat(new[] { "CurrentEnergy", "1" }).ToArray()))
			{
				// The restore moment is stored as the string of DateTime.ToBinary, set 20 minutes
				// ahead. With CurrentEnergy 1, RestartButton then loads nothing and shows the
				// out-of-energy text.
				PlayerPrefs.SetString("EnergyRestoreDateTime", DateTime.Now.AddMinutes(20).ToBinary().ToString());
				game.Do("load level_1", "click ContinueButton", "wait 3");
				Drown(game);
				string shown = game.Do("click RestartButton", "wait 0.1", "texts");
				Assert.DoesNotContain("Loaded scene", shown);
				Assert.Contains("NoEnergyText: Out of energy", shown);
			}
		}

		[Fact]
		public void TheBestResultsAreKeptAndOnlyTheirGainIsCreditedAndAStarCountsOnlyTheFirstTime()
		{
			// The saved bests are 5 coins and 1 rune; this run collects no coins and is given 3
			// runes.
			using (Session game = Level("LevelResults.0.CoinsResult", "5", "LevelResults.0.RunesResult", "1"))
			{
				int stars = 0;
				Action star = () => stars++;
				LevelManager.OnLevelStarAchievedFirstTime += star;
				try
				{
					// The property is set through reflection, so Inventory reports 3 collected
					// runes.
					typeof(Inventory).GetProperty("CollectedRunesAmount").SetValue(Inventory.Instance, 3);
					Put(200f);
					game.Do("axis Horizontal 1 1", "wait 1");
					// Only the gain is credited: the rune best goes from 1 to 3 and the 2 new
					// runes lift Runes from 10 to 12, while coins keep the best of 5 and the total
					// of 100. The rune star is new, so the event fires once.
					Assert.Equal(1, stars);
					Assert.Equal(5, PlayerPrefs.GetInt("LevelResults.0.CoinsResult"));
					Assert.Equal(3, PlayerPrefs.GetInt("LevelResults.0.RunesResult"));
					Assert.Equal(12, PlayerPrefs.GetInt("Runes"));
					Assert.Equal(100, PlayerPrefs.GetInt("Coins"));

					game.Do("click MenuButton", "load level_1", "click ContinueButton", "wait 3");
					typeof(Inventory).GetProperty("CollectedRunesAmount").SetValue(Inventory.Instance, 3);
					Put(200f);
					game.Do("axis Horizontal 1 1", "wait 1");
					// Repeating the same result adds no star and no runes, and the map position
					// stays at 1.
					Assert.Equal(1, stars);
					Assert.Equal(12, PlayerPrefs.GetInt("Runes"));
					Assert.Equal(1, LevelMapManager.CurrentLevelMapPositionIndex);
				}
				finally
				{
					LevelManager.OnLevelStarAchievedFirstTime -= star;
				}
			}
		}

		[Fact]
		public void ACrateThatFallsInTheWaterSplashesAndComesBackToWhereItStarted()
		{
			using (Session game = Level())
			{
				Transform crate = GameObject.Find("Crate").transform;
				crate.position = new Vector3(170f, -9f, 0f);
				// Dropped into the water at (170, -9), the crate makes the splash sound object
				// appear within a second. A second later the crate is back at its start, (91,
				// 0.5).
				Assert.Contains("PickupHitWaterSound(Clone) at", game.Do("wait 1", "pos PickupHitWaterSound(Clone)"));
				game.Do("wait 1");
				Assert.Equal(91f, crate.position.x, 1);
				Assert.Equal(0.5f, crate.position.y, 1);
			}
		}

		[Fact]
		public void BridgesGiveWayUnderAStandingHeroButNotUnderARunningOne()
		{
			using (Session game = Level())
			{
				Put(149f);
				game.Do("axis Horizontal 1 1");
				Assert.True(Active("CrackedPlatform"));
				// Running from 149 for a second, the hero gets past 154 before the cracked
				// platform gives way.
				Assert.True(Hero.transform.position.x > 154f);

				Put(152f);
				game.Do("wait 1.5");
				// Standing at 152 for 1.5 s breaks the platform, and the hero falls below 0.
				Assert.False(Active("CrackedPlatform"));
				Assert.True(Hero.transform.position.y < 0f);

				// Time on the crumbling bridge adds up over separate visits.
				Put(182f);
				game.Do("wait 0.6");
				Put(186f);
				game.Do("wait 0.1");
				Put(182f);
				game.Do("wait 0.3");
				// 0.6 s plus 0.3 s on the bridge leaves it standing, and 0.3 s more breaks it, so
				// leaving does not reset its timer.
				Assert.True(Active("CrumblingPlatform"));
				game.Do("wait 0.3");
				Assert.False(Active("CrumblingPlatform"));
			}
		}

		[Fact]
		public void ACrackingBridgeShakesTheCameraWithoutMovingItInDepth()
		{
			using (Session game = Level())
			{
				// An extra object at local z -13 carries CameraShake. Over 75 steps of 0.02 s with
				// the hero on the cracked bridge, its x moves at least once while z stays at -13
				// at every step.
				Transform shaker = Example.Build.Obj("Shaker", null, new Vector3(0f, 6f, -13f)).transform;
				Example.Build.Add<CameraShake>(shaker.gameObject);
				Put(152f);
				bool shook = false;
				for (int i = 0; i < 75; i++)
				{
					game.Do("wait 0.02");
					Assert.Equal(-13f, shaker.localPosition.z);
					shook |= shaker.localPosition.x != 0f;
				}
				Assert.True(shook);
			}
		}

		[Fact]
		public void ACrackedPlatformLeftByTwoContactsHoldsAndOneWithoutParticlesStillCracks()
		{
			using (Session game = Level())
			{
				Transform crate = GameObject.Find("Crate").transform;
				crate.position = new Vector3(151f, 0.5f, 0f);
				Put(153f);
				game.Do("wait 0.3");
				crate.position = new Vector3(145f, 0.5f, 0f);
				Put(147f);
				game.Do("wait 2");
				// The crate and the hero both stand on the platform and then both leave before it
				// cracks, and 2 s later it still stands.
				Assert.True(Active("CrackedPlatform"));

				GameObject plank = Example.LevelScene.Solid("Plank", null, new Vector3(152f, 3f, 0f), new Vector3(4f, 0.5f, 4f), Example.LevelScene.GroundLayer);
				// A new plank with no parts, a 0.2 s limit and no particle pool still turns off
				// after a second under the hero.
				Example.Build.Add<CrackedPlatform>(plank, "_parts", new Transform[0], "_standingTimeMax", 0.2f, "_particlesPoolsName", new[] { AvailablePools.None });
				Put(152f, 4.5f);
				game.Do("wait 1");
				Assert.False(plank.activeSelf);
			}
		}

		[Fact]
		public void TheRopeHoldsTheHeroUntilItJumpsOffAndOneWayPlatformsLetItUpAndDropItThrough()
		{
			using (Session game = Level())
			{
				Put(131f);
				game.Do("press W", "wait 0.5");
				Assert.True(CharacterBehaviorState.Instance.Gripping);
				// Jumping at 131 grips the rope, which still holds the hero at (131, 4) a second
				// later.
				Assert.Contains("Player at (131.0, 4.0, 0.0)", game.Do("wait 1", "pos Player"));
				game.Do("press W", "wait 0.1");
				Assert.False(CharacterBehaviorState.Instance.Gripping);
				// A second W lets go and hands the body back to physics.
				Assert.False(Hero.GetComponent<Rigidbody>().isKinematic);

				Put(139f);
				game.Do("press W", "wait 2.5");
				// At 139 the jump lands on a one-way platform at 4.25. A 400-pixel downward mouse
				// drag then drops the hero through to 1.
				Assert.Equal(4.25f, Hero.transform.position.y, 1);
				game.Do("mouse 500 500 down", "mouse 500 100 drag", "mouse 500 100 up", "wait 1");
				Assert.Equal(1f, Hero.transform.position.y, 1);
			}
		}

		[Fact]
		public void IciclesStopOnceTheHeroIsOutAlsoAfterASecondEntry()
		{
			using (Session game = Level())
			{
				IcicleSpawner spawner = GameObject.Find("IcicleSpawner").GetComponent<IcicleSpawner>();
				Put(84f);
				game.Do("wait 0.1");
				// A second entry is sent by message before the hero moves out to 79.5. No icicle
				// spawns in 5 s, so the extra entry does not keep the spawner running.
				spawner.gameObject.SendMessage("OnTriggerEnter", Hero.GetComponent<Collider>());
				Put(79.5f);
				int spawned = 0;
				spawner.OnSpawned += () => spawned++;
				game.Do("wait 5");
				Assert.Equal(0, spawned);
			}
		}

		[Fact]
		public void IciclesDropOnTheHeroUnderThemAndTheLiftRunsOnceStarted()
		{
			using (Session game = Level())
			{
				Put(84f);
				game.Do("wait 4");
				Assert.True(Health.currentHealth < 60);
				// Four seconds under the icicles at 84 cost health and bring the hanging icicle
				// down.
				Assert.False(Active("HangingIcicle"));

				Transform lift = GameObject.Find("Lift").transform;
				Put(109f);
				game.Do("axis Horizontal 1 0.3");
				// lowAfterTop starts at 9, so it stays out of range unless the lift first passes 5
				// and then comes back down.
				float top = 0f, lowAfterTop = 9f;
				for (int i = 0; i < 60; i++)
				{
					game.Do("wait 0.1");
					top = Math.Max(top, lift.position.y);
					if (top > 5f) lowAfterTop = Math.Min(lowAfterTop, lift.position.y);
				}
				Assert.Equal(5.25f, top, 1);
				// Over 6 s of 0.1 s samples, the lift tops out near 5.25 and then returns to
				// between 0.25 and 0.5, so it keeps running once started.
				Assert.InRange(lowAfterTop, 0.25f, 0.5f);
			}
		}
	}
}
