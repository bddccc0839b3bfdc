using System;
using System.Collections.Generic;
using Lean;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>What a level's builder hands on to the parts built after the common ones.</summary>
	public class LevelParts
	{
		public int LevelId;
		/// <summary>The hero, named and tagged "Player".</summary>
		public GameObject Hero;
		/// <summary>The root of the level's geometry and props.</summary>
		public Transform World;
		public Transform Canvas;
		/// <summary>The HUD object (HUDUIManager); UIChapterText and popups go under it.</summary>
		public GameObject Hud;
		/// <summary>The HUD part hidden while entering, finishing and paused (HUDUIManager._toggleOnPause).</summary>
		public GameObject Controls;
		public GameObject DiedPopup;
		public GameObject PausePopup;
		/// <summary>The Goal singleton (its trigger ends the level, its x is the camera's right edge); placed at x 120, move it.</summary>
		public GameObject Goal;
		/// <summary>The run-in ends at its x; the hero starts 13.2 to its left, standing on the ground (top at y 0).</summary>
		public Transform LeftCameraEdge;
		/// <summary>The PoolManager's pools by name, one for every AvailablePools value; set a pool's Prefab before the scene wakes.</summary>
		public Dictionary<AvailablePools, LeanPool> Pools = new Dictionary<AvailablePools, LeanPool>();
		/// <summary>A heal potion (Hazard with isHealPotion) as BonusManager drops it.</summary>
		public GameObject HealPotionPrefab;
	}

	/// <summary>
	/// The level scenes: Common builds what every level holds (managers, hero, cameras, HUD, pools, prefabs),
	/// Create builds `level_1` on top of it.
	/// </summary>
	public static class LevelScene
	{
		/// <summary>The project's layers (PlayerMove names 13, 18 and 20 itself).</summary>
		public const int GroundLayer = 9, PlayerLayer = 10, PlayerWeaponLayer = 11, PlayerTriggerLayer = 12, EnemyLayer = 13,
			EnemyTriggerLayer = 14, HeroOnlyLayer = 15, ChestLayer = 16, PickupLayer = 17, MovingPlatformLayer = 18, IceLayer = 19,
			OneWayPlatformLayer = 20;

		public const int LevelsCount = 45;

		/// <summary>The project's layer collision matrix: which layers' triggers and bodies meet at all.</summary>
		private static void LayerMatrix()
		{
			for (int layer = 0; layer < 32; layer++)
			{
				// Enemies' sight, attack and recoil zones, and pickups, coins and the goal, only meet the hero.
				if (layer != PlayerLayer) Physics.IgnoreLayerCollision(EnemyTriggerLayer, layer);
				if (layer != PlayerLayer) Physics.IgnoreLayerCollision(HeroOnlyLayer, layer);
				// The grab box only meets chests, obelisks and throwable pickups.
				if (layer != ChestLayer && layer != PickupLayer) Physics.IgnoreLayerCollision(PlayerTriggerLayer, layer);
				// The hero's weapons only meet enemies and props.
				if (layer != EnemyLayer && layer != 0) Physics.IgnoreLayerCollision(PlayerWeaponLayer, layer);
			}
		}

		public static void Create()
		{
			LevelParts parts = Common(0);
			Transform world = parts.World;

			ChapterText(parts);

			// Coins on the way, a chest to grab (the hero jumps over it), an enemy on patrol, a throwing pickup, and
			// further on a platform with a coin above it.
			Coin("Coin1", world, new Vector3(4f, 1f, 0f));
			Coin("Coin2", world, new Vector3(5f, 1f, 0f));
			Coin("Coin3", world, new Vector3(6f, 1f, 0f));
			Chest(world, "Chest1", new Vector3(10f, 0.5f, 0f));
			Enemy(world, "Enemy1", new Vector3(30f, 1f, 0f), 3f);
			ThrowingPickup(world, "AddThrowing1", new Vector3(40f, 1f, 0f));
			Solid("Platform1", world, new Vector3(60f, 2.75f, 0f), new Vector3(4f, 0.5f, 4f), GroundLayer);
			Coin("Coin4", world, new Vector3(60f, 4f, 0f));

			// What the level's goals need (60 coins, 4 kills, 3 runes): rows of coins along the runs, the other
			// enemies and chests (the fifth coin is on LevelExtras' ledge).
			int coin = 6;
			foreach (Vector2 row in new[] { new Vector2(14f, 25f), new Vector2(34f, 39f), new Vector2(41f, 45f), new Vector2(50f, 57f),
				new Vector2(157f, 162f), new Vector2(166f, 178f), new Vector2(186f, 190f) })
			{
				for (float x = row.x; x <= row.y; x++) Coin("Coin" + coin++, world, new Vector3(x, 1f, 0f));
			}
			Enemy(world, "Enemy2", new Vector3(47f, 1f, 0f), 2f);
			Chest(world, "Chest2", new Vector3(64f, 0.5f, 0f));
			Chest(world, "Chest3", new Vector3(164f, 0.5f, 0f));
			Enemy(world, "Enemy3", new Vector3(173f, 1f, 0f), 1.5f);
			Enemy(world, "Enemy4", new Vector3(195f, 1f, 0f), 1f);

			LevelExtras.Create(parts);
		}

		/// <summary>The chapter's title over the HUD: the hero waits, frozen, until Continue.</summary>
		private static void ChapterText(LevelParts parts)
		{
			GameObject chapter = Obj("ChapterText", parts.Canvas);
			UIChapterText chapterText = Add<UIChapterText>(chapter);
			L("ChapterTitle", chapter.transform, "level.chapter.1");
			Button("ContinueButton", chapter.transform, chapterText.OnContinueClick);
		}

		public static LevelParts Common(int levelId)
		{
			LayerMatrix();
			LevelParts parts = new LevelParts { LevelId = levelId };

			// Managers.
			Add<LevelNames>(Obj("LevelNames"), "_levelNames", LevelNameList());
			Add<PremiumManager>(Obj("PremiumManager"));
			Add<EnergyManager>(Obj("EnergyManager"));
			GameData.Skills(Obj("SkillsManager"));
			GameData.Weapons(Obj("WeaponManager"));
			Add<Inventory>(Obj("Inventory"));
			Add<LevelManager>(Obj("LevelManager"));
			Add<SocialManager>(Obj("SocialManager"));
			Add<DailyQuestsManager>(Obj("DailyQuestsManager"));
			Add<AchievementsManager>(Obj("AchievementsManager"));
			Add<UnityAdsManager>(Obj("UnityAdsManager"));
			Add<SoundManager>(Obj("SoundManager"));
			Add<CharacterSpawnPosition>(Obj("CharacterSpawnPosition"));
			SoundControllerObject();
			GameObject seasonal = Obj("SeasonalAudioSources");
			Add<AudioSource>(seasonal);
			GameObject steps = Obj("Steps", seasonal.transform);
			steps.AddComponent<AudioSource>();
			steps.AddComponent<AudioSource>();
			Add<SeasonalAudioSources>(seasonal, "_stepsContainer", steps.transform);
			CommonAudio();

			Prefabs(parts);
			Pools(parts);
			Add<BonusManager>(Obj("BonusManager"), "HealPotionPrefab", parts.HealPotionPrefab,
				"_healthPotionPoolName", AvailablePools.HealthPotionPool, "_throwingPoolName", AvailablePools.AddThrowingPool);

			// The world: ground from behind the run-in to past the goal, the left edge the run-in ends at, the goal.
			parts.World = Obj("World").transform;
			Solid("Ground", parts.World, new Vector3(60f, -0.5f, 0f), new Vector3(180f, 1f, 4f), GroundLayer);
			GameObject leftEdge = Obj("LeftCameraEdge", parts.World, new Vector3(0f, 1f, 0f));
			parts.LeftCameraEdge = leftEdge.transform;
			// Its wall stands just behind where the run-in ends: the hero passes it while entering, and not after.
			Add<BoxCollider>(leftEdge, "center", new Vector3(-2f, 4f, 0f), "size", new Vector3(1f, 10f, 4f));
			Add<LeftCameraEdgeCollider>(leftEdge);
			parts.Goal = Obj("Goal", parts.World, new Vector3(120f, 1f, 0f));
			parts.Goal.layer = HeroOnlyLayer;
			Box(parts.Goal, new Vector3(1f, 4f, 4f), true);
			Add<Goal>(parts.Goal, "_currentLevelId", levelId);

			// The mesh holder comes first, so that its Start loads the mesh (PlayerMeshReferences) before the hero's
			// scripts ask for it.
			GameObject meshHolder = Obj("PlayerMesh");
			parts.Hero = Hero(meshHolder, parts.LeftCameraEdge.position);

			Cameras(parts);
			Hud(parts);
			MainMenuExtras.InLevel(parts);
			return parts;
		}

		private static string[] LevelNameList()
		{
			string[] names = new string[LevelsCount];
			for (int i = 0; i < names.Length; i++) names[i] = "level_" + (i + 1);
			return names;
		}

		private static AudioClip[] Clips(string name) { return new[] { new AudioClip { name = name } }; }

		private static void SoundControllerObject()
		{
			GameObject go = Obj("SoundController");
			AudioSource source = Add<AudioSource>(go);
			Add<SoundController>(go, "audioSource", source,
				"M_MeleeAttack", Clips("m_melee"), "M_RangeAttack", Clips("m_range"), "M_Kill", Clips("m_kill"), "M_Jump", Clips("m_jump"),
				"M_Hurt", Clips("m_hurt"), "M_Laught", Clips("m_laugh"), "M_Death", Clips("m_death"),
				"W_MeleeAttack", Clips("w_melee"), "W_RangeAttack", Clips("w_range"), "W_Kill", Clips("w_kill"), "W_Jump", Clips("w_jump"),
				"W_Hurt", Clips("w_hurt"), "W_Laught", Clips("w_laugh"), "W_Death", Clips("w_death"));
		}

		private static AudioSource Sound(Transform parent, string name)
		{
			AudioSource source = Add<AudioSource>(Obj(name, parent));
			source.playOnAwake = false;
			source.clip = new AudioClip { name = name };
			return source;
		}

		private static void CommonAudio()
		{
			GameObject go = Obj("LevelCommonAudioClipsReferences");
			Transform t = go.transform;
			GameObject cracks = Obj("BarrelCracks", t);
			for (int i = 0; i < 3; i++) cracks.AddComponent<AudioSource>().clip = new AudioClip { name = "barrel_crack" };
			Add<LevelCommonAudioClipsReferences>(go, "_click", Sound(t, "Click"), "_coinPickUp", Sound(t, "CoinPickUp"),
				"_defeat", Sound(t, "Defeat"), "_win", Sound(t, "Win"),
				"_attacks", new[] { Sound(t, "Attack1"), Sound(t, "Attack2"), Sound(t, "Attack3") },
				"_axeThrow", Sound(t, "AxeThrow"), "_jump", Sound(t, "Jump"), "_jumpAir", Sound(t, "JumpAir"),
				"_checkPointTorch", Sound(t, "CheckPointTorch"), "_waterSplash", Sound(t, "WaterSplash"), "_enemyDeath", Sound(t, "EnemyDeath"),
				"_barrelCracksContainer", cracks.transform, "_iceSlidingAudioSource", Sound(t, "IceSliding"),
				"_healthPotionAudioSource", Sound(t, "HealthPotion"), "_addThrowingAudioSource", Sound(t, "AddThrowing"));
		}

		/// <summary>The prefabs that Resources loads: hero meshes, melee weapons, throwing weapons; and the loot.</summary>
		private static void Prefabs(LevelParts parts)
		{
			for (int i = 0; i < 6; i++)
			{
				int index = i;
				Resources.Register("CharacterMeshes/" + i, Prefab("CharacterMesh" + i, go =>
				{
					GameObject mesh = Obj("Mesh", go.transform);
					Animator animator = Add<Animator>(go);
					Transform axe = Obj("AxeHolder", go.transform).transform;
					Transform sword = Obj("SwordHolder", go.transform).transform;
					Add<PlayerMeshReferences>(go, "_animator", animator, "_mesh", mesh, "_axeTransform", axe, "_swordTransform", sword);
				}));
			}
			for (int i = 0; i < GameData.WeaponsPerType; i++)
			{
				Resources.Register("Weapons/Axe/" + i, Prefab("Axe" + i));
				Resources.Register("Weapons/Sword/" + i, Prefab("Sword" + i));
				Resources.Register("Weapons/Throwing/" + i, Prefab("Throwing" + i, go =>
				{
					go.layer = PlayerWeaponLayer;
					Box(go, new Vector3(0.6f, 0.6f, 0.6f), true);
					Add<RangedAxe>(go);
					Add<LeanPooledDespawnTimeout>(go, "_despawnPoolName", AvailablePools.PlayerRangedPool, "_timeoutTime", 2f);
				}));
			}
			parts.HealPotionPrefab = Prefab("HealPotion", go =>
			{
				go.layer = HeroOnlyLayer;
				Box(go, new Vector3(0.6f, 0.6f, 0.6f), true);
				Add<DealDamage>(go);
				Add<AudioSource>(go);
				Add<Hazard>(go, "isHealPotion", true, "triggerEnter", true, "collisionEnter", false, "_deactivateOnHit", go);
			});
		}

		/// <summary>A throwing pickup (AddThrowingCount) that goes back to the AddThrowingPool when taken.</summary>
		public static GameObject ThrowingPickup(Transform parent, string name, Vector3 position)
		{
			GameObject go = Obj(name, parent, position);
			FillThrowingPickup(go);
			return go;
		}

		private static void FillThrowingPickup(GameObject go)
		{
			go.layer = HeroOnlyLayer;
			Box(go, new Vector3(0.6f, 0.6f, 0.6f), true);
			Add<AddThrowingCount>(go, "_despawnPoolName", AvailablePools.AddThrowingPool,
				"_particlesPoolName", AvailablePools.YellowSparkParticlePool, "_addCount", 3);
		}

		/// <summary>One pool per AvailablePools name under the PoolManager; particles by default.</summary>
		private static void Pools(LevelParts parts)
		{
			GameObject manager = Obj("PoolManager");
			foreach (AvailablePools name in Enum.GetValues(typeof(AvailablePools)))
			{
				if (name == AvailablePools.None) continue;
				GameObject prefab;
				switch (name)
				{
					case AvailablePools.PlayerRangedPool:
						prefab = (GameObject)Resources.Load("Weapons/Throwing/0");
						break;
					case AvailablePools.AddThrowingPool:
						prefab = Prefab("AddThrowing", FillThrowingPickup);
						break;
					case AvailablePools.HealthPotionPool:
						prefab = parts.HealPotionPrefab;
						break;
					case AvailablePools.RunePool:
						prefab = Prefab("Rune");
						break;
					default:
						prefab = Prefab(name.ToString().Replace("Pool", ""), go =>
						{
							go.AddComponent<ParticleSystem>();
							Add<LeanPooledParticles>(go);
						});
						break;
				}
				parts.Pools[name] = Add<LeanPool>(Obj(name.ToString(), manager.transform), "Prefab", prefab);
			}
			Add<PoolManager>(manager);
		}

		private static GameObject Hero(GameObject meshHolder, Vector3 leftEdge)
		{
			GameObject hero = Obj("Player", null, leftEdge);
			hero.tag = "Player";
			hero.layer = PlayerLayer;
			hero.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			meshHolder.transform.SetParent(hero.transform, false);
			Add<PlayerMeshManager>(meshHolder);

			PhysicMaterial frictionless = Frictionless();
			Add<Rigidbody>(hero);
			Add<CapsuleCollider>(hero, "radius", 0.5f, "height", 2f, "material", frictionless);
			Add<CharacterMotor>(hero, "sidescroller", true);
			Add<DealDamage>(hero);
			Add<AudioSource>(hero);
			Add<CharacterBehaviorState>(hero);
			Add<PlayerInput>(hero);
			Add<Health>(hero, "_deathAudioClip", new AudioClip { name = "hero_death" });
			Add<HealPotionsController>(hero);
			Add<Death>(hero);

			// Floor checks at the front and the back of the feet line, rays cast down from the body's middle.
			Transform floorChecks = Obj("FloorChecks", hero.transform).transform;
			Obj("Check1", floorChecks, new Vector3(0f, 0f, 0.4f));
			Obj("Check2", floorChecks, new Vector3(0f, 0f, -0.4f));

			// In front of the chest: the grab zone, its button swap and the throwable check.
			GameObject grabBox = Obj("GrabBox", hero.transform, new Vector3(0f, 0.2f, 0.9f));
			grabBox.layer = PlayerTriggerLayer;
			Box(grabBox, new Vector3(1f, 1f, 1f), true);
			Add<GrabBox>(grabBox);
			TriggerParent grabTrigger = Add<TriggerParent>(grabBox, "_tagsToCheck", new[] { "Pickup" });
			Transform hold = Obj("Hold", hero.transform, new Vector3(0f, 1.5f, 0.5f)).transform;
			Throwing throwing = Add<Throwing>(hero, "_grabTrigger", grabTrigger, "_holdTransform", hold);
			Add<ChestOpener>(hero);

			GameObject melee = Obj("MeleeCollider", hero.transform, new Vector3(0f, 0.2f, 0.9f), false);
			melee.layer = PlayerWeaponLayer;
			Box(melee, new Vector3(1.4f, 1.2f, 1.4f), true);
			Add<DealDamage>(melee);
			Add<MeleeWeapon>(melee);
			Add<CharacterMelee>(hero, "_meleeCollider", melee, "_playerMeleePunches", new[]
			{
				Punch(0.1f, 0.35f, 1f, 0.5f, "Attack1"), Punch(0.1f, 0.35f, 1f, 0.5f, "Attack2"), Punch(0.15f, 0.45f, 2f, 1f, "Attack3")
			});

			Transform rangedStart = Obj("RangedStart", hero.transform, new Vector3(0f, 0.3f, 0.8f)).transform;
			Add<CharacterRanged>(hero, "_dealDamageLayerMask", (LayerMask)(1 << EnemyLayer | 1), "_poolName", AvailablePools.PlayerRangedPool,
				"_rangedStart", rangedStart);

			PlayerIceSliding ice = new PlayerIceSliding();
			Set(ice, "_iceLayerMask", (LayerMask)(1 << IceLayer));
			Add<PlayerMove>(hero, "floorChecks", floorChecks, "throwing", throwing,
				"_frictionPhysicMaterial", new PhysicMaterial("Friction") { dynamicFriction = 1f, staticFriction = 1f },
				"_frictionlessPhysicMaterial", frictionless,
				"_isGroundedLayerMask", (LayerMask)(1 | 1 << GroundLayer | 1 << MovingPlatformLayer | 1 << IceLayer | 1 << OneWayPlatformLayer),
				"_iceSliding", ice);
			return hero;
		}

		private static PlayerMeleePunch Punch(float delay, float duration, float pushForce, float pushHeight, string animation)
		{
			PlayerMeleePunch punch = new PlayerMeleePunch();
			Set(punch, "_attackDelayTime", delay);
			Set(punch, "_attackDurationTime", duration);
			Set(punch, "_pushForce", pushForce);
			Set(punch, "_pushHeight", pushHeight);
			Set(punch, "_animationName", animation);
			return punch;
		}

		/// <summary>The follow rig (CameraController) and the look-ahead (CameraHorizontalAdvance) holding the main camera.</summary>
		private static void Cameras(LevelParts parts)
		{
			GameObject rig = Obj("CameraRig", null, parts.LeftCameraEdge.position + new Vector3(0f, 5f, -13f));
			GameObject advance = Obj("CameraAdvance", null, rig.transform.position);
			GameObject camera = Obj("Main Camera", advance.transform);
			camera.tag = "MainCamera";
			Add<Camera>(camera);
			Add<CameraController>(rig, "_leftCameraEdge", parts.LeftCameraEdge);
			Add<CameraHorizontalAdvance>(advance, "_target", rig.transform);
		}

		private static void Hud(LevelParts parts)
		{
			parts.Canvas = Obj("Canvas").transform;
			GameObject hud = Obj("HUD", parts.Canvas);
			parts.Hud = hud;
			Transform h = hud.transform;

			GameObject enemyBar = Obj("EnemyHealthBar", h, default(Vector3), false);
			Add<Slider>(enemyBar);
			Text("EnemyHealthLabel", enemyBar.transform, "Enemy");
			Animator coinIcon = Add<Animator>(Obj("CoinIcon", h));
			Text coins = Text("CoinsText", h);
			Animator runeIcon = Add<Animator>(Obj("RuneIcon", h));
			Text runes = Text("RunesText", h);
			Animator killsIcon = Add<Animator>(Obj("KillsIcon", h));
			Text kills = Text("KillsText", h);

			// Hearts: six halves of 10 health each.
			GameObject hearts = Obj("Hearts", h);
			Animator heartsAnimator = Add<Animator>(hearts);
			GameObject[] halves = new GameObject[14];
			for (int i = 0; i < halves.Length; i++)
			{
				halves[i] = Text("HeartHalf" + (i + 1), hearts.transform, "♥").gameObject;
				Add<Animator>(halves[i]);
			}
			GameObject restoreButton = Obj("RestoreHealthButton", h, default(Vector3), false);
			GameObject restorePopup = Obj("RestoreHealthPopup", h, default(Vector3), false);
			UIHealth uiHealth = Add<UIHealth>(hearts, "_heartHalves", halves, "_restoreHealthButton", restoreButton,
				"_restoreHealthPopup", restorePopup, "PlayerHealth", parts.Hero.GetComponent<Health>());
			Add<Button>(restoreButton).onClick.AddListener(uiHealth.OnRestoreHealthButtonClick);
			Text("RestoreHealthText", restorePopup.transform, "Watch an ad to restore your health?");
			Button("RestoreHealthAdButton", restorePopup.transform, uiHealth.OnRestoreHealthAdButtonClick);
			Button("RestoreHealthCloseButton", restorePopup.transform, () => uiHealth.ToggleRestoreHealthPopup(false));

			// The controls: hidden while entering, finishing, paused or dead.
			GameObject controls = Obj("Controls", h);
			parts.Controls = controls;
			PlayerInput input = parts.Hero.GetComponent<PlayerInput>();
			GameObject attackButton = Button("AttackButton", controls.transform, input.SetMelee).gameObject;
			GameObject grabButton = Button("GrabButton", controls.transform, input.SetMelee).gameObject;
			grabButton.SetActive(false);
			Button("JumpButton", controls.transform, input.SetJump);
			Button("RangeButton", controls.transform, input.SetRange);
			Text throwingCount = Text("ThrowingCount", controls.transform);
			Text throwingMax = Text("ThrowingCountMax", controls.transform);
			Add<UIPickupSwapButtonsOnEnter>(parts.Hero.GetComponentInChildren<GrabBox>().gameObject, "GrabButton", grabButton, "AttackButton", attackButton);
			Set(parts.Hero.GetComponent<CharacterRanged>(), "_countText", throwingCount);
			Set(parts.Hero.GetComponent<CharacterRanged>(), "_countTextMax", throwingMax);

			GameObject dialogueNext = Obj("DialogueNextButton", h, default(Vector3), false);

			GameObject pause = Obj("PausePopup", h, default(Vector3), false);
			parts.PausePopup = pause;
			Text pauseTitle = Text("PauseTitle", pause.transform);

			GameObject died = Obj("DiedPopup", h, default(Vector3), false);
			parts.DiedPopup = died;
			Text diedText = Text("DiedText", died.transform);
			GameObject beforeCheckpoint = Obj("BeforeCheckpoint", died.transform);
			GameObject afterCheckpoint = Obj("AfterCheckpoint", died.transform);
			Text respawnRunesText = Text("RespawnRunesText", died.transform, "1");

			HUDUIManager manager = Add<HUDUIManager>(hud, "_currentEnemyHealthBar", enemyBar, "_collectedCoinsText", coins,
				"_collectedRunesText", runes, "_pausePopup", pause, "_killCounterText", kills, "_diedPopup", died, "_diedPopupText", diedText,
				"_diedPopupBeforeCheckpoint", beforeCheckpoint, "_diedPopupAfterCheckpoint", afterCheckpoint,
				"_respawnRunesText", respawnRunesText, "_pauseTitle", pauseTitle, "_toggleOnPause", controls,
				"_dialogueNextButton", dialogueNext, "_runeIconAnimator", runeIcon, "_enemiesKilledIconAnimator", killsIcon,
				"_coinIconAnimator", coinIcon, "_heartHalvesWrapAnimator", heartsAnimator);
			Set(manager, "_respawnRunesButton", Button("RespawnRunesButton", died.transform, manager.RespawnRunes));
			Button("RespawnAdButton", died.transform, manager.OnRespawnAdButton);
			Button("RestartButton", died.transform, manager.OnRestart);
			Button("PauseButton", controls.transform, manager.PausePopup);
			Button("ResumeButton", pause.transform, manager.PausePopupClose);
			Add<Button>(dialogueNext).onClick.AddListener(manager.DialogueNextClick);
		}

		/// <summary>A solid box on a layer.</summary>
		public static GameObject Solid(string name, Transform parent, Vector3 position, Vector3 size, int layer)
		{
			GameObject go = Obj(name, parent, position);
			go.layer = layer;
			Box(go, size);
			return go;
		}

		/// <summary>A coin: a hero-only trigger; its name keys its saved state.</summary>
		public static GameObject Coin(string name, Transform parent, Vector3 position)
		{
			GameObject go = Obj(name, parent, position);
			go.layer = HeroOnlyLayer;
			Box(go, new Vector3(0.6f, 0.6f, 0.6f), true);
			Add<Collectible>(go, "_particlesPoolName", AvailablePools.YellowSparkParticlePool);
			return go;
		}

		/// <summary>A chest standing on the ground: a solid box on the chest layer with its cap and the rune's spawn point.</summary>
		public static GameObject Chest(Transform parent, string name, Vector3 position)
		{
			GameObject go = Obj(name, parent, position);
			go.layer = ChestLayer;
			Box(go, Vector3.one);
			Add<AudioSource>(go).clip = new AudioClip { name = "chest_open" };
			Transform cap = Obj("Cap", go.transform, new Vector3(0f, 0.5f, 0f)).transform;
			Transform runeSpawn = Obj("RuneSpawn", go.transform, new Vector3(0f, 1f, 0f)).transform;
			Add<Chest>(go, "_cap", cap, "_runeSpawnTransform", runeSpawn, "_runePoolName", AvailablePools.RunePool,
				"_particlesPoolName", AvailablePools.ChestRuneShineParticlePool);
			return go;
		}

		/// <summary>
		/// A melee enemy patrolling between two points patrolRange either side of its start: body, sight, attack
		/// and head (recoil) zones. Its waypoints are its siblings, as EnemyAI compares local positions.
		/// </summary>
		public static GameObject Enemy(Transform parent, string name, Vector3 position, float patrolRange)
		{
			Transform group = Obj(name + "Group", parent, position).transform;
			Transform left = Obj("WaypointLeft", group, new Vector3(-patrolRange, 0f, 0f)).transform;
			Transform right = Obj("WaypointRight", group, new Vector3(patrolRange, 0f, 0f)).transform;
			GameObject enemy = Obj(name, group);
			EnemyBody(enemy, new Vector3(1f, 2f, 1f), new Vector3(12f, 20f, 12f), new Vector3(1.2f, 2f, 1.2f), "enemy_swing");
			Add<Health>(enemy, "_maxHealth", 30, "_deathAudioClip", new AudioClip { name = "enemy_death" });
			TriggerParent recoil = Zone(enemy, "RecoilTrigger", new Vector3(0f, 1.3f, 0f), new Vector3(1f, 0.6f, 1f));
			MoveToPoints patrol = Add<MoveToPoints>(Obj("Patrol", enemy.transform), "_waypoints", new[] { right, left }, "_loop", true);
			Add<EnemyAI>(enemy, "moveToPointsScript", patrol, "_recoilTrigger", recoil, "speedLimit", 4f, "pushForce", 6f, "pushHeight", 3f);
			return enemy;
		}

		/// <summary>
		/// The body every melee enemy shares (the level's enemies, the boss's wolves): tag and layer, a frictionless box of the
		/// given size, motor, DealDamage, Health, the mesh with its animator and flash, sight and attack zones, and an EnemyAI
		/// that chases and has one swing. The caller sets the rest (health, speed, ...) on the same components: Add finds them.
		/// </summary>
		public static void EnemyBody(GameObject enemy, Vector3 size, Vector3 sightSize, Vector3 attackSize, string swingClip)
		{
			enemy.tag = "Enemy";
			enemy.layer = EnemyLayer;
			Add<Rigidbody>(enemy);
			Box(enemy, size).material = Frictionless();
			Add<AudioSource>(enemy);
			Add<CharacterMotor>(enemy, "sidescroller", true);
			Add<DealDamage>(enemy);
			Add<Health>(enemy);
			Add<EnemyBehaviorState>(enemy);

			GameObject mesh = Obj("Mesh", enemy.transform);
			Animator animator = Add<Animator>(mesh);
			Add<EnemyAnimationEvents>(mesh);
			GameObject flash = Obj("Flash", mesh.transform);
			TriggerParent sight = Zone(enemy, "SightTrigger", Vector3.zero, sightSize);
			TriggerParent attack = Zone(enemy, "AttackTrigger", new Vector3(0f, 0f, 0.9f), attackSize);

			Attack swing = new Attack();
			Set(swing, "_animationKey", "Attack");
			Set(swing, "_swingAttackTime", 0.4f);
			Set(swing, "_audioClip", new AudioClip { name = swingClip });
			Add<EnemyAI>(enemy, "_chaseMelee", new ChaseMelee(), "_flashObject", flash, "animatorController", animator, "sightTrigger", sight,
				"attackTrigger", attack, "_meleeAttacks", new[] { swing }, "_rangedAttacks", new Attack[0], "_loopedDeathAnimationTime", 1f,
				"acceleration", 20f);
		}

		/// <summary>A material that lets bodies slide; the hero and the enemies move themselves.</summary>
		public static PhysicMaterial Frictionless()
		{
			return new PhysicMaterial("Frictionless") { dynamicFriction = 0f, staticFriction = 0f, frictionCombine = PhysicMaterialCombine.Multiply };
		}

		/// <summary>An enemy's trigger zone (sight, attack, recoil) that TriggerParent watches.</summary>
		public static TriggerParent Zone(GameObject owner, string name, Vector3 position, Vector3 size)
		{
			GameObject go = Obj(name, owner.transform, position);
			go.layer = EnemyTriggerLayer;
			Box(go, size, true);
			return Add<TriggerParent>(go);
		}
	}
}
