/*
 * Plays level_1 through Session commands and reads live components, mostly through their static
 * Instance members, to check the hero's run-in, movement, jumps, coins, chests, melee and thrown
 * damage, enemy AI, head bounces and object pools. Start and ToEnemy are shared command sequences
 * that later sequences build on. Hero and Enemy search the scene by name on each access, so a
 * destroyed object reads as null. Handlers added to static events are removed in finally blocks so
 * later tests do not receive them. Some tests use Example.Build to add objects or overwrite
 * private fields, which covers cases the built level does not contain.
 */
using System;
using System.Linq;
using Lean;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 22 to 30 and 39 in `level_1` as the start program builds it, then the rules they rest on.</summary>
	public class LevelTests
	{
		/// <summary>Load, close the chapter text and let the hero run in.</summary>
		private static readonly string[] Start = { "load level_1", "click ContinueButton", "wait 3" };

		/// <summary>From the start, over the chest (x 10) into the enemy's patrol (x 27 to 33), where it sees the hero.</summary>
		private static readonly string[] ToEnemy = { "press Space", "axis Horizontal 1 2.5", "wait 1", "axis Horizontal 1 1", "wait 0.5" };

		/// <summary>
		/// A fresh search on every access, so the value follows scene reloads and destroyed
		/// objects.
		/// </summary>
		private static GameObject Hero { get { return GameObject.Find("Player"); } }

		private static GameObject Enemy { get { return GameObject.Find("Enemy1"); } }

		/// <summary>
		/// Valid only while Enemy1 still exists; once it is destroyed, Enemy is null and this
		/// throws.
		/// </summary>
		private static int EnemyHealth { get { return Enemy.GetComponent<Health>().currentHealth; } }

		/// <summary>Puts the hero just before the goal and runs it in, through the finish.</summary>
		private static void Finish(Session game)
		{
			// Places the hero 3 units left of the goal, and then holds right for 1 s so it runs
			// through the goal; coin and chest progress is saved at that finish.
			Hero.transform.position = Goal.Instance.transform.position - new Vector3(3f, 0f, 0f);
			game.Do("axis Horizontal 1 1", "wait 1");
		}

		[Fact]
		public void Job22_TheHeroRunsInAfterTheChapterTextEnergyIsSpentAndTheHudShows()
		{
			// LastPlayedLevelId starts at 7 so the load can be seen resetting it to 0.
			using (Session game = new Session("LastPlayedLevelId", "7"))
			{
				string shown = game.Do("load level_1", "texts", "pos Player");
				Assert.Contains("ChapterTitle: Chapter I", shown);
				// Before Continue, the hero waits off to the left with a kinematic body, and no
				// HUD is shown.
				Assert.Contains("Player at (-13.2, 1.0, 0.0)", shown);
				Assert.DoesNotContain("ThrowingCount", shown);
				Assert.True(Hero.GetComponent<Rigidbody>().isKinematic);
				Assert.Equal(4, PlayerPrefs.GetInt("CurrentEnergy"));
				Assert.Equal(0, PlayerPrefs.GetInt("LastPlayedLevelId"));

				game.Do("click ContinueButton", "wait 1");
				// The run-in drives the horizontal input itself at 1.
				Assert.True(Hero.transform.position.x > -12f && PlayerInput.Instance.HorizontalInput == 1);

				shown = game.Do("wait 2", "pos Player", "texts");
				// The run-in ends at x -0.5 and hands the input back at 0.
				Assert.Contains("Player at (-0.5, 1.0, 0.0)", shown);
				Assert.DoesNotContain("ChapterTitle", shown);
				// One heart half is shown per 10 health: 60 health ends at HeartHalf6, 50 at
				// HeartHalf5 and 100 at HeartHalf10 in later tests.
				foreach (string text in new[] { "CoinsText: 0/60", "RunesText: 0/3", "KillsText: 0/4", "ThrowingCount: 3", "HeartHalf6" })
					Assert.Contains(text, shown);
				Assert.Equal(0, PlayerInput.Instance.HorizontalInput);
			}
		}

		[Fact]
		public void Job23_HoldingHorizontalRunsAndTurnsTheHeroAndTheCamerasFollow()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				Transform rig = GameObject.Find("CameraRig").transform, camera = Camera.main.transform;
				game.Do("axis Horizontal 1 1");
				float x = Hero.transform.position.x;
				Assert.True(x > 5f, "ran to " + x);
				// The rig's x matches the hero's x to 3 decimals, while the main camera trails
				// within 4 units.
				Assert.Equal(x, rig.position.x, 3);
				Assert.True(camera.position.x > 1f && camera.position.x < x + 4f, "camera at " + camera.position);

				game.Do("axis Horizontal -1 0.5");
				Assert.True(Hero.transform.position.x < x - 1f);
				Assert.Equal(PlayerMove.Direction.Left, PlayerMove.Instance.PlayerDirection);
				// Facing left turns the hero to a yaw of 270 degrees.
				Assert.Equal(270f, Hero.transform.rotation.eulerAngles.y, 1);
				Assert.Equal(Hero.transform.position.x, rig.position.x, 3);

				game.Do("axis Horizontal -1 1");
				Assert.True(Hero.transform.position.x < 0f);
				// Once the hero is left of x 0, the rig stays at x 0 instead of following it.
				Assert.Equal(0f, rig.position.x, 3);

				// The left edge's wall, passed during the run-in, stops it now.
				game.Do("axis Horizontal -1 4");
				Assert.Equal(-1f, Hero.transform.position.x, 1);
				Assert.Equal(1f, Hero.transform.position.y, 1);
			}
		}

		[Fact]
		public void Job23_InACameraOffsetZoneTheLookAheadEasesToTheZonesDepth()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				// A 4-unit box at the hero's position with an _offsetDiff of 5 makes CameraAdvance
				// settle at z -8 within 6 s.
				GameObject zone = Example.Build.Obj("OffsetZone", null, Hero.transform.position);
				Example.Build.Box(zone, new Vector3(4f, 4f, 4f), true);
				Example.Build.Add<ChangeCameraOffset>(zone, "_offsetDiff", 5f);
				game.Do("wait 6");
				Assert.Equal(-8f, GameObject.Find("CameraAdvance").transform.position.z, 1);
			}
		}

		[Fact]
		public void Job23_AnOnScreenHoldRunsTheHeroAndOverlappingHoldsReleaseOneAtATime()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				PlayerInput input = PlayerInput.Instance;
				input.SetHorizontalInput(1);
				game.Do("wait 1");
				Assert.True(Hero.transform.position.x > 5f, "ran to " + Hero.transform.position.x);
				// On-screen holds stack: with holds at 1 and -1, releasing once leaves the later
				// -1, and only a second release brings the input to 0.
				input.SetHorizontalInput(-1);
				input.SetHorizontalInput(0);
				game.Do("wait 0.1");
				Assert.Equal(-1, input.HorizontalInput);
				input.SetHorizontalInput(0);
				Assert.Equal(0, input.HorizontalInput);
			}
		}

		[Fact]
		public void Job24_TheHeroJumpsJumpsOnceMoreInTheAirAndLands()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				Rigidbody body = Hero.GetComponent<Rigidbody>();
				game.Do("press Space", "wait 0.3");
				Assert.True(Hero.transform.position.y > 3f);
				Assert.True(CharacterBehaviorState.Instance.Jumping && !CharacterBehaviorState.Instance.Grounded);

				float before = body.velocity.y;
				// One jump in the air adds more than 2 to the upward speed and takes it above 12.
				game.Do("press Space");
				float airJump = body.velocity.y;
				Assert.True(airJump > before + 2f && airJump > 12f, "air jump " + before + " -> " + airJump);

				game.Do("wait 0.3");
				before = body.velocity.y;
				// A second jump in the air is ignored, so the upward speed keeps falling.
				game.Do("press Space");
				Assert.True(body.velocity.y < before, "a second air jump");

				game.Do("wait 4");
				Assert.Equal(1f, Hero.transform.position.y, 1);
				Assert.True(CharacterBehaviorState.Instance.Grounded && !CharacterBehaviorState.Instance.Jumping);
				// After the landing, jumping works from the ground again.
				game.Do("press Space", "wait 0.3");
				Assert.True(Hero.transform.position.y > 3f);
			}
		}

		[Fact]
		public void Job24_EachLandingIsReportedOnce()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				int landings = 0;
				PlayerMove.PlayerMoveAction landed = () => landings++;
				// The event is static; the finally block removes the handler even if a command
				// throws.
				PlayerMove.OnPlayerLanded += landed;
				try { game.Do("press Space", "wait 4", "press Space", "wait 4"); }
				finally { PlayerMove.OnPlayerLanded -= landed; }
				// Two jumps give exactly two landing reports, not one per frame spent on the
				// ground.
				Assert.Equal(2, landings);
			}
		}

		[Fact]
		public void Job25_CoinsAreCountedSavedAtTheFinishAndPreCountedOnAReplay()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				// 1 s of running picks up Coin1 to Coin3 (3 of 60) and destroys Coin1, but nothing
				// is saved until the finish.
				Assert.Contains("CoinsText: 3/60", game.Do("axis Horizontal 1 1", "texts"));
				Assert.Null(GameObject.Find("Coin1"));
				Assert.False(PlayerPrefs.HasKey("Coin0Coin1"));

				Finish(game);
				// Each coin saves 1 under "Coin0" plus its name; Coin4 was not reached and reads
				// 0.
				Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "Coin1", "Coin2", "Coin3", "Coin4" }.Select(c => PlayerPrefs.GetInt("Coin0" + c)));

				// A replay starts the count at the 3 saved coins.
				Assert.Contains("CoinsText: 3/60", game.Do("click MenuButton", "load level_1", "wait 0.1", "texts"));
				// Running over the same stretch again adds nothing, while Coin4, which was never
				// taken, is still in the scene.
				Assert.Contains("CoinsText: 3/60", game.Do("click ContinueButton", "wait 3", "axis Horizontal 1 1", "texts"));
				Assert.NotNull(GameObject.Find("Coin4"));
			}
		}

		[Fact]
		public void Job26_GrabOpensTheChestOnceAndItsRuneIsCounted()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				game.Do("axis Horizontal 1 2");
				Assert.Equal(9f, Hero.transform.position.x, 1);
				// At the chest, the Grab button takes the place of the Attack button.
				Assert.True(PlayerInput.Instance.canPickup);
				Assert.NotNull(GameObject.Find("GrabButton"));
				Assert.Null(GameObject.Find("AttackButton"));

				game.Do("press K", "wait 0.2");
				Assert.False(CharacterBehaviorState.Instance.MeleeAttacking);
				// A second K at the opened chest gives no second rune, and the cap stays opened at
				// 110 degrees.
				string shown = game.Do("wait 0.8", "texts", "press K", "wait 1", "texts");
				Assert.Contains("RunesText: 1/3", shown);
				Assert.DoesNotContain("RunesText: 2/3", shown);
				Assert.Equal(110f, GameObject.Find("Cap").transform.localRotation.eulerAngles.z, 1);

				Finish(game);
				// The opened chest is saved under an indexed key, and a replay counts its rune
				// from the start.
				Assert.Equal(1, PlayerPrefs.GetInt("CollectedChestIds[0.Chest1]"));
				Assert.Contains("RunesText: 1/3", game.Do("click MenuButton", "load level_1", "wait 0.1", "texts"));
			}
		}

		[Fact]
		public void Job26_TheGrabLoopStopsOnLeavingTheChestAndRunsOnlyOnce()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				// Reads the chest opener's running coroutine list by reflection so that the grab
				// loops can be counted.
				System.Collections.IList loops = (System.Collections.IList)typeof(MonoBehaviour)
					.GetField("coroutines", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Hero.GetComponent<ChestOpener>());
				game.Do("axis Horizontal 1 2");
				// Entering the chest's range starts one loop, leaving stops it, and coming back
				// with another K starts exactly one again.
				Assert.Single(loops);
				game.Do("press K", "wait 1", "axis Horizontal -1 1");
				Assert.Empty(loops);
				game.Do("axis Horizontal 1 1.5", "press K", "wait 1");
				Assert.Single(loops);
			}
		}

		[Fact]
		public void Job27_KAndTheAttackButtonSwingTheComboAndEachHitDealsWeaponPlusSkillDamage()
		{
			using (Session game = new Session("MeleeSkillLevel", "1"))
			{
				game.Do(Start);
				game.Do(ToEnemy);
				// With MeleeSkillLevel 1 each hit deals 12, so the enemy's 30 health goes to 18,
				// then 6, and the third swing from the Attack button finishes it.
				Assert.Equal(12, CharacterMelee.Instance.Damage);
				game.Do("press K", "wait 0.5");
				Assert.Equal(18, EnemyHealth);
				game.Do("press K", "wait 0.5");
				Assert.Equal(6, EnemyHealth);
				game.Do("click AttackButton", "wait 0.5");
				Assert.True(EnemyHealth <= 0);
			}
		}

		[Fact]
		public void Job27_EquippingAnotherWeaponInPlayChangesTheHitDamage()
		{
			using (Session game = new Session("MeleeSkillLevel", "1"))
			{
				game.Do(Start);
				Transform holder = Example.Build.Obj("Holder").transform;
				GameObject[] models = { Example.Build.Prefab("Model") };
				// The same model serves as both axe and sword; equipping sword 0 raises the hit
				// damage to 14, so one hit takes 30 to 16.
				Example.Build.Add<SetWeapon>(holder.gameObject, "AxeParent", holder, "SwordParent", holder, "Axes", models, "Swords", models);
				WeaponManager.Instance.EquipWeapon(WeaponTypes.Sword, 0);
				Assert.Equal(14, CharacterMelee.Instance.Damage);
				game.Do(ToEnemy);
				game.Do("press K", "wait 0.5");
				Assert.Equal(16, EnemyHealth);
			}
		}

		[Fact]
		public void Job28_LThrowsTheEquippedWeaponWithSkillDamageUntilNoneAreLeftAndAPickupRefills()
		{
			// With RangedSkillLevel 2 a throw deals 14: the first takes the enemy from 30 to 16,
			// and four presses against 3 throws end with the count at 0 and the enemy dead.
			using (Session game = new Session("RangedSkillLevel", "2"))
			{
				game.Do(Start);
				game.Do("axis Horizontal 1 2");
				string shown = game.Do("press L", "wait 1.5", "texts");
				Assert.Contains("ThrowingCount: 2", shown);
				Assert.Equal(16, EnemyHealth);

				shown = game.Do("press L", "wait 0.7", "press L", "wait 1.5", "press L", "wait 1", "texts");
				Assert.Contains("ThrowingCount: 0", shown);
				Assert.Null(Enemy);

				// Jumping the chest and running on reaches the AddThrowing1 pickup, which refills
				// the count to 3 and is removed.
				shown = game.Do("press Space", "axis Horizontal 1 2.5", "wait 1", "axis Horizontal 1 2", "texts");
				Assert.Contains("ThrowingCount: 3", shown);
				Assert.Null(GameObject.Find("AddThrowing1"));
			}
		}

		[Fact]
		public void Job29_TheEnemyPatrolsChasesAttacksAndItsDeathCountsAKillAndDropsLoot()
		{
			using (Session game = new Session("BonusSkillLevel", "5"))
			{
				game.Do(Start);
				EnemyBehaviorState state = Enemy.GetComponent<EnemyBehaviorState>();
				float x = Enemy.transform.position.x;
				game.Do("wait 1");
				// Before it sees the hero, the enemy patrols and moves more than 1 unit within 1
				// s.
				Assert.Equal(EnemyMovingMode.MovingToPoints, state.EnemyMovingMode);
				Assert.True(Math.Abs(Enemy.transform.position.x - x) > 1f);

				game.Do(ToEnemy);
				Assert.Equal(EnemyMovingMode.MovingToPlayer, state.EnemyMovingMode);
				string shown = game.Do("wait 1.5", "texts");
				// Once it sees the hero, the enemy chases and hits within 1.5 s, taking the hero
				// from 60 to 50 health.
				Assert.Equal(50, Hero.GetComponent<Health>().currentHealth);
				Assert.Contains("HeartHalf5", shown);
				Assert.DoesNotContain("HeartHalf6", shown);

				shown = game.Do("press L", "wait 0.7", "texts");
				// At the default ranged skill a throw deals 10 (30 to 20), and the enemy's health
				// label appears.
				Assert.Equal(20, EnemyHealth);
				Assert.Contains("EnemyHealthLabel", shown);
				shown = game.Do("press L", "wait 0.7", "press L", "wait 0.3", "texts");
				// The third throw kills the enemy, but the kill is counted only after the death
				// has run for about a second more; the position is read before the enemy is
				// destroyed.
				Assert.Contains("KillsText: 0/4", shown);
				Vector3 at = Enemy.transform.position;
				shown = game.Do("wait 1", "texts");
				Assert.Contains("KillsText: 1/4", shown);
				Assert.Null(Enemy);
				// With BonusSkillLevel 5, the death drops a heal potion or a throwing pickup
				// within 1.5 units of where the enemy died.
				GameObject loot = GameObject.Find("HealPotion(Clone)") ?? GameObject.Find("AddThrowing(Clone)");
				Assert.NotNull(loot);
				Assert.True(Vector3.Distance(loot.transform.position, at) < 1.5f);
			}
		}

		[Fact]
		public void Job29_AnEnemyWithoutAFlashObjectStillDiesAndCounts()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				Example.Build.Set(Enemy.GetComponent<EnemyAI>(), "_flashObject", null);
				Enemy.GetComponent<Health>().TakeImpactDamage(30);
				Assert.Contains("KillsText: 1/4", game.Do("wait 1.5", "texts"));
				Assert.Null(Enemy);
			}
		}

		[Fact]
		public void Job29_WithNoThrowingPoolNamedEnemiesStillDieWhereTheirLootWouldBeAThrowingPickup()
		{
			using (Session game = new Session("BonusSkillLevel", "5"))
			{
				game.Do(Start);
				BonusManager bonus = UnityEngine.Host.FindAll<BonusManager>().Single();
				// Clearing both the throwing pool name and the pool leaves the four enemies still
				// dying and counted.
				Example.Build.Set(bonus, "_throwingPoolName", AvailablePools.None);
				Example.Build.Set(bonus, "_throwingPool", null);
				foreach (Health enemy in UnityEngine.Host.FindAll<EnemyAI>().Select(e => e.GetComponent<Health>()).ToList())
					enemy.TakeImpactDamage(30);
				Assert.Contains("KillsText: 4/4", game.Do("wait 1.5", "texts"));
				Assert.Empty(UnityEngine.Host.FindAll<EnemyAI>());
			}
		}

		[Fact]
		public void Job29_AnEnemyWithASpawnerButNoPatrolRunsOnAfterItsSpawn()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				// The object is built inactive so that the spawner and EnemyAI are both attached
				// before it is switched on.
				GameObject go = Example.Build.Obj("Caster", null, new Vector3(-6f, 1f, 0f), false);
				Example.LevelScene.EnemyBody(go, Vector3.one, Vector3.one, Vector3.one, "cast");
				Spawner spawner = Example.Build.Add<Spawner>(go, "_poolName", AvailablePools.YellowSparkParticlePool, "_spawnAfterWaitTime", 0.2f);
				Example.Build.Add<EnemyAI>(go, "_spawner", spawner);
				go.SetActive(true);
				game.Do("wait 0.1");
				// The trigger is sent by hand with the hero's collider, so the enemy reacts as if
				// it saw the hero, with no patrol set.
				go.SendMessage("OnTriggerEnter", Hero.GetComponent<Collider>());
				Assert.DoesNotContain("Exception", game.Do("wait 1"));
			}
		}

		[Fact]
		public void Job30_LandingOnTheEnemysHeadBouncesTheHeroAndHurtsTheEnemy()
		{
			int bounces = 0;
			Action bounce = () => bounces++;
			PlayerMove.OnJumpOnEnemyHead += bounce;
			try
			{
				using (Session game = new Session())
				{
					game.Do(Start);
					// Jumps the chest and lands on the enemy; 2.2 s in, the enemy is still
					// untouched at 30 health.
					game.Do("press Space", "axis Horizontal 1 2.5", "wait 1", "axis Horizontal 1 0.8", "press Space", "wait 2.2");
					Assert.Equal(30, EnemyHealth);
					game.Do("wait 0.3");
					Assert.Equal(1, bounces);
					// The landing deals 5 (30 to 25), raises exactly one bounce event, launches
					// the hero upward and leaves its 60 health unchanged.
					Assert.Equal(25, EnemyHealth);
					Assert.True(Hero.GetComponent<Rigidbody>().velocity.y > 8f && Hero.transform.position.y > 3f);
					Assert.Equal(60, Hero.GetComponent<Health>().currentHealth);
				}
			}
			finally
			{
				PlayerMove.OnJumpOnEnemyHead -= bounce;
			}
		}

		[Fact]
		public void Job39_PoolsServeTheSpawnsAndReuseDespawnedClones()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				game.Do("axis Horizontal 1 2");
				ParticleSystem[] sparks = PoolManager.Instance.Pools["YellowSparkParticlePool"].GetComponentsInChildren<ParticleSystem>(true);
				// The spark pool holds 3 sparks; each has played once and is back inactive.
				Assert.Equal(3, sparks.Length);
				Assert.All(sparks, p => Assert.True(p.playCount == 1 && !p.isPlaying && !p.gameObject.activeSelf));

				LeanPool axes = PoolManager.Instance.Pools["PlayerRangedPool"];
				game.Do("press L", "wait 0.2");
				GameObject axe = UnityEngine.Host.FindAll<RangedAxe>().Single().gameObject;
				float x = axe.transform.position.x;
				game.Do("wait 2");
				Assert.False(axe.activeSelf);
				// After 2 s the thrown axe turns itself off and returns under the pool's
				// transform.
				Assert.Same(axes.transform, axe.transform.parent);

				game.Do("axis Horizontal -1 0.1", "press L", "wait 0.2");
				// The next throw reuses that same axe, sent the way the hero now faces.
				Assert.Same(axe, UnityEngine.Host.FindAll<RangedAxe>().Single().gameObject);
				Assert.True(axe.transform.position.x < Hero.transform.position.x, "flies the way the hero now faces");
			}
		}

		[Fact]
		public void Job39_ACloneDespawnedEarlyTimesOutAgainWhenSpawnedAgain()
		{
			using (Session game = new Session())
			{
				game.Do(Start);
				game.Do(ToEnemy);
				// The axe hits the enemy and is gone within 0.5 s; after that, a reused throw
				// still times out within 2.5 s.
				game.Do("press L", "wait 0.5");
				Assert.Empty(UnityEngine.Host.FindAll<RangedAxe>());
				game.Do("axis Horizontal -1 0.1", "press L", "wait 2.5");
				Assert.Empty(UnityEngine.Host.FindAll<RangedAxe>());
			}
		}

		[Fact]
		public void TheHealthSkillLevelSetsTheHerosHearts()
		{
			using (Session game = new Session("HealthSkillLevel", "2"))
			{
				game.Do(Start);
				string shown = game.Do("texts");
				// HealthSkillLevel 2 gives 100 maximum health, shown as 10 heart halves.
				Assert.Equal(100, Hero.GetComponent<Health>().MaxHealth);
				Assert.Contains("HeartHalf10", shown);
				Assert.DoesNotContain("HeartHalf11", shown);
			}
		}

		[Fact]
		public void AKillIsCountedOnceHoweverOftenTheDyingEnemyIsHitAndCountsForTheDailyQuest()
		{
			// Daily quest slots 0 to 2 are seeded with quest types 0 to 2.
			using (Session game = new Session("CurrentDailyQuests[0].DailyQuestsTypeId", "0",
				"CurrentDailyQuests[1].DailyQuestsTypeId", "1", "CurrentDailyQuests[2].DailyQuestsTypeId", "2"))
			{
				game.Do(Start);
				DealDamage heroHand = Hero.GetComponent<DealDamage>();
				GameObject enemy = Enemy;
				// Three 30-point hits on a 30-health enemy leave its health at 0, yet the kill and
				// quest slot 0 each count only 1.
				heroHand.Attack(enemy, 30, 0f, 0f);
				heroHand.Attack(enemy, 30, 0f, 0f);
				enemy.GetComponent<Health>().TakeImpactDamage(30);
				Assert.Equal(0, enemy.GetComponent<Health>().currentHealth);

				Assert.Contains("KillsText: 1/4", game.Do("wait 1.5", "texts"));
				Assert.Equal(1, LevelManager.Instance.EnemiesKilledCount);
				Assert.Equal(1, DailyQuestsManager.Instance.DailyQuests[0].CurrentCount);
				Assert.Null(Enemy);
			}
		}
	}
}
