using UnityEngine;
using UnityEngine.UI;
using static Example.Build;
using static Example.LevelScene;

namespace Example
{
	/// <summary>
	/// The level's traps, props, checkpoints, tutorials, rune obelisk, the popups they open and the goal, to the right
	/// of the common path: on level 1's ground from x 66 to 149, then two pits bridged by breaking platforms over
	/// deadly water, and the goal at x 205.
	/// </summary>
	public static class LevelExtras
	{
		public static void Create(LevelParts parts)
		{
			Transform world = parts.World;
			Add<UnityAdsInitializer>(Obj("UnityAdsInitializer"));

			// Past the pits: ground to run out on, the goal on it.
			Solid("Ground2", world, new Vector3(167f, -0.5f, 0f), new Vector3(26f, 1f, 4f), GroundLayer);
			Solid("Ground3", world, new Vector3(205f, -0.5f, 0f), new Vector3(42f, 1f, 4f), GroundLayer);
			parts.Goal.transform.position = new Vector3(205f, 1f, 0f);

			Checkpoint(world, "Checkpoint1", 68f);
			Hazards(parts);
			Pickups(parts);
			PlateAndGate(world);
			Lift(world);
			RuneObelisk(parts);
			Rope(parts);
			OneWayPlatform(world);
			Solid("IceFloor", world, new Vector3(145.5f, -0.24f, 0f), new Vector3(7f, 0.5f, 4f), IceLayer);
			Checkpoint(world, "Checkpoint2", 156f);
			Pits(parts);
			Tutorials(parts);
			HeroEffects(parts);
			Popups(parts);
		}

		/// <summary>A hero-only trigger zone.</summary>
		private static GameObject Zone(string name, Transform parent, Vector3 position, Vector3 size)
		{
			GameObject go = Obj(name, parent, position);
			go.layer = HeroOnlyLayer;
			Box(go, size, true);
			return go;
		}

		private static AudioSource Source(GameObject go, string clip)
		{
			AudioSource source = Add<AudioSource>(go);
			source.playOnAwake = false;
			source.clip = new AudioClip { name = clip };
			return source;
		}

		/// <summary>A torch post: the first touch makes its marker the respawn point and lights the torch.</summary>
		private static void Checkpoint(Transform world, string name, float x)
		{
			GameObject go = Zone(name, world, new Vector3(x, 1.5f, 0f), new Vector3(1f, 3f, 4f));
			Transform respawn = Obj("RespawnPoint", go.transform, new Vector3(0f, -0.5f, 0f)).transform;
			Obj("Torch", go.transform, new Vector3(0f, 1.5f, 0f)).AddComponent<ParticleSystem>();
			Add<Checkpoint>(go, "_respawnPosition", respawn);
		}

		/// <summary>A Hazard that hurts (or, as a potion, heals) what enters its trigger.</summary>
		private static Hazard TriggerHazard(GameObject go, int damage, string hitSound, params object[] fields)
		{
			Add<DealDamage>(go);
			Source(go, hitSound);
			Hazard hazard = Add<Hazard>(go, "damage", damage, "triggerEnter", true, "collisionEnter", false, "hitSound",
				new AudioClip { name = hitSound }, "pushForce", 10f, "pushHeight", 5f);
			for (int i = 0; i + 1 < fields.Length; i += 2) Set(hazard, (string)fields[i], fields[i + 1]);
			return hazard;
		}

		/// <summary>Spikes to jump over, a heal potion, and icicles that drop while the hero is under them.</summary>
		private static void Hazards(LevelParts parts)
		{
			Transform world = parts.World;
			TriggerHazard(Zone("Spikes", world, new Vector3(73f, 0.3f, 0f), new Vector3(1.2f, 0.6f, 4f)), 10, "spikes_hit");

			GameObject potion = Zone("HealPotion", world, new Vector3(77f, 0.8f, 0f), new Vector3(0.6f, 0.6f, 0.6f));
			TriggerHazard(potion, 0, "potion_pickup", "isHealPotion", true, "_deactivateOnHit", potion);

			// The pooled icicle: it falls, hurts what it meets (the ground too) and goes back to its pool with a splinter burst.
			parts.Pools[AvailablePools.IciclePool].Prefab = Prefab("Icicle", go =>
			{
				Add<Rigidbody>(go);
				Box(go, new Vector3(0.4f, 1f, 0.4f), true);
				TriggerHazard(go, 10, "icicle_hit", "_despawnPoolName", AvailablePools.IciclePool, "_particleOnHit", true,
					"_particlesPoolName", AvailablePools.IcicleHitGroundParticlePool, "pushForce", 4f, "pushHeight", 1f);
			});
			GameObject spawner = Zone("IcicleSpawner", world, new Vector3(84f, 8f, 0f), new Vector3(6f, 8f, 4f));
			spawner.GetComponent<BoxCollider>().center = new Vector3(0f, -4f, 0f);
			Source(spawner, "icicle_fall");
			Add<IcicleSpawner>(spawner, "_iciclePoolName", AvailablePools.IciclePool, "_firstFallDelay", 0.5f, "_spawnTime", 2f);
			// The first icicle hangs still until the hero comes under it; the growing one shows the next icicle forming.
			GameObject hanging = Obj("HangingIcicle", spawner.transform, new Vector3(1.5f, 0f, 0f));
			Add<Rigidbody>(hanging, "isKinematic", true);
			Box(hanging, new Vector3(0.4f, 1f, 0.4f), true);
			TriggerHazard(hanging, 10, "icicle_hit", "_deactivateOnHit", hanging, "pushForce", 4f, "pushHeight", 1f);
			Add<IcicleTrapMovingIcicle>(Obj("GrowingIcicle", spawner.transform));
		}

		/// <summary>The throwable crate: grabbed with K, thrown with K; water sends it back where it started.</summary>
		private static void Pickups(LevelParts parts)
		{
			parts.Pools[AvailablePools.PickupHitWaterSoundPool].Prefab = Prefab("PickupHitWaterSound", go =>
			{
				Source(go, "water_splash");
				Add<LeanPooledAudioSource>(go);
			});
			GameObject crate = Obj("Crate", parts.World, new Vector3(91f, 0.5f, 0f));
			crate.tag = "Pickup";
			crate.layer = PickupLayer;
			Add<Rigidbody>(crate);
			Box(crate, Vector3.one);
			Source(crate, "crate_hit");
			Add<PickupHitSound>(crate, "_layerMask", (LayerMask)(1 << GroundLayer));
			Add<PickupRespawn>(crate, "_particlesPoolName", AvailablePools.SmokePuffPool, "_hitSoundPoolName", AvailablePools.PickupHitWaterSoundPool);
		}

		/// <summary>A pressure plate that sinks the gate behind it while the hero or the crate is on it.</summary>
		private static void PlateAndGate(Transform world)
		{
			Transform open = Obj("GateOpen", world, new Vector3(106f, -1.6f, 0f)).transform;
			Transform closed = Obj("GateClosed", world, new Vector3(106f, 1.5f, 0f)).transform;
			GameObject gate = Solid("Gate", world, closed.position, new Vector3(0.5f, 3f, 4f), GroundLayer);
			Source(gate, "gate_move");
			MoveToPoints mover = Add<MoveToPoints>(gate, "_waypoints", new[] { open, closed }, "_speed", 3f);
			mover.enabled = false;
			Add<PlayAudioOnMoveToPointsStart>(gate);

			GameObject plate = Obj("PressurePlate", world, new Vector3(103.5f, 0.15f, 0f));
			Box(plate, new Vector3(3f, 0.3f, 4f), true);
			Add<MeshRenderer>(plate).material = new Material { name = "PlateUp" };
			Source(plate, "plate_click");
			Add<ToggleMoveToPointsOnTrigger>(plate, "_moveToPoints", new[] { mover },
				"_toggleMaterials", new[] { new Material { name = "PlateUp" }, new Material { name = "PlateDown" } });
		}

		/// <summary>A button that sets a lift going up and down for good, to a ledge with a coin.</summary>
		private static void Lift(Transform world)
		{
			Transform bottom = Obj("LiftBottom", world, new Vector3(113f, 0.25f, 0f)).transform;
			Transform top = Obj("LiftTop", world, new Vector3(113f, 5.25f, 0f)).transform;
			GameObject lift = Solid("Lift", world, bottom.position, new Vector3(3f, 0.5f, 4f), MovingPlatformLayer);
			Add<Rigidbody>(lift, "isKinematic", true, "useGravity", false);
			MoveToPoints mover = Add<MoveToPoints>(lift, "_waypoints", new[] { top, bottom }, "_speed", 2f, "_loop", true);
			mover.enabled = false;
			AudioSource arrive = Source(Obj("LiftBell", lift.transform), "lift_bell");
			Add<PlayAudioSourceOnMoveToPoints>(lift, "_audioSource", arrive, "_moveToPoints", mover, "_waypointIndexTrigger", 1);

			Solid("Ledge", world, new Vector3(117.5f, 5.25f, 0f), new Vector3(6f, 0.5f, 4f), GroundLayer);
			Coin("Coin5", world, new Vector3(118f, 6.5f, 0f));

			GameObject button = Zone("LiftButton", world, new Vector3(110f, 0.15f, 0f), new Vector3(1f, 0.3f, 4f));
			Add<MeshRenderer>(button).material = new Material { name = "ButtonUp" };
			Source(button, "button_click");
			Add<EnableMoveToPointsOnTrigger>(button, "_moveToPoints", new[] { mover }, "_activatedMaterial", new Material { name = "ButtonDown" },
				"_once", true);
		}

		/// <summary>The obelisk: grab it, watch the ad, get its runes once for good.</summary>
		private static void RuneObelisk(LevelParts parts)
		{
			Transform hud = parts.Hud.transform;
			GameObject dialog = Obj("RuneObeliskDialog", hud, default(Vector3), false);
			Text("RuneObeliskText", dialog.transform, "Watch an ad to get 3 runes?");
			GameObject noAds = Text("NoAdsText", dialog.transform, "No ads available now").gameObject;
			noAds.SetActive(false);
			RuneObeliskUI ui = Add<RuneObeliskUI>(dialog);
			GameObject watch = Button("WatchAdButton", dialog.transform, ui.WatchAd).gameObject;
			Button("CloseObeliskButton", dialog.transform, () => dialog.SetActive(false));
			GameObject notice = Text("RuneAddedNotice", hud, "+3 runes").gameObject;
			notice.SetActive(false);

			GameObject obelisk = Obj("RuneObeliskAd", parts.World, new Vector3(124f, 1.5f, 0f));
			obelisk.layer = ChestLayer;
			BoxCollider box = Box(obelisk, new Vector3(1.5f, 3f, 4f), true);
			MeshRenderer renderer = Add<MeshRenderer>(obelisk);
			ParticleSystem glow = Obj("Glow", obelisk.transform).AddComponent<ParticleSystem>();
			Add<RuneObelisk>(obelisk, "myUniqueName", "RuneObelisk." + parts.LevelId + ".0", "myParticleSystem", glow,
				"myBoxCollider", box, "myMeshRender", renderer, "MaterialOff", new Material { name = "ObeliskOff" },
				"MaterialOn", new Material { name = "ObeliskOn" }, "WatchDialog", dialog, "textNoAdsAvailable", noAds,
				"buttonWatchAds", watch, "NoticeRuneAdded", notice, "NumberOfRune", 3);
		}

		/// <summary>A rope hanging from its anchor: jump into its grip, swing with left and right, W lets go.</summary>
		private static void Rope(LevelParts parts)
		{
			Transform anchor = Obj("RopeAnchor", parts.World, new Vector3(131f, 9f, 0f)).transform;
			GameObject body = Obj("RopeBody", anchor, new Vector3(0f, -3f, 0f));
			Add<Rigidbody>(body, "isKinematic", true, "useGravity", false);
			Add<Grip>(Zone("Grip", body.transform, new Vector3(0f, -2f, 0f), new Vector3(0.6f, 1f, 4f)));
			Add<CharacterGripping>(parts.Hero, "_jumpExitForce", new Vector3(6f, 8f, 0f));

			// A hint that fades in over the HUD while the hero is near the rope; its model beside the rope stays unseen.
			GameObject info = Zone("RopeInfo", parts.World, new Vector3(129f, 2f, 0f), new Vector3(4f, 4f, 4f));
			GameObject popup = Obj("RopeInfoPopup", info.transform);
			Image("RopeInfoImage", popup.transform).color = new Color(1f, 1f, 1f, 0f);
			L("RopeInfoText", popup.transform, "level.rope_info").color = new Color(1f, 1f, 1f, 0f);
			Add<LevelInfoPopup>(info);
		}

		/// <summary>A platform the hero jumps up through and drops down through with a downward swipe.</summary>
		private static void OneWayPlatform(Transform world)
		{
			GameObject platform = Solid("OneWayPlatform", world, new Vector3(139f, 3f, 0f), new Vector3(4f, 0.5f, 4f), OneWayPlatformLayer);
			Add<OneWayPlatformMovement>(platform);
			GameObject below = Zone("OneWayTrigger", platform.transform, new Vector3(0f, -1.625f, 0f), new Vector3(4f, 2.75f, 4f));
			Add<OneWayPlatformTrigger>(below, "_platformCollider", platform.GetComponent<BoxCollider>());
		}

		/// <summary>Two pits over deadly water: a cracking bridge, then a crumbling one.</summary>
		private static void Pits(LevelParts parts)
		{
			Transform world = parts.World;
			GameObject cracked = Solid("CrackedPlatform", world, new Vector3(152f, -0.25f, 0f), new Vector3(4f, 0.5f, 4f), GroundLayer);
			Transform left = Obj("CrackedLeft", cracked.transform, new Vector3(-1f, 0f, 0f)).transform;
			Transform right = Obj("CrackedRight", cracked.transform, new Vector3(1f, 0f, 0f)).transform;
			Add<CrackedPlatform>(cracked, "_crackAudioClip", new AudioClip { name = "platform_crack" }, "_parts", new[] { left, right },
				"_standingTimeMax", 1f, "_particlesPoolsName", new[] { AvailablePools.SmokePuffPool, AvailablePools.BoardWreckPool });

			GameObject crumbling = Solid("CrumblingPlatform", world, new Vector3(182f, -0.25f, 0f), new Vector3(4f, 0.5f, 4f), GroundLayer);
			Add<DestroyOnStanding>(crumbling, "_standingTimeMax", 1f, "_particlesPoolName", AvailablePools.BoardWreckPool);

			GameObject water = Zone("Water", world, new Vector3(180f, -12f, 0f), new Vector3(80f, 2f, 4f));
			TriggerHazard(water, 1000, "water_splash");
			GameObject washBack = Obj("PickupWashBack", world, water.transform.position);
			Box(washBack, new Vector3(80f, 2f, 4f), true);
			Add<PickupRespawnTrigger>(washBack);
		}

		/// <summary>A tutorial card on the HUD: it pauses the game until its key is pressed, then is not shown again.</summary>
		private static GameObject Tutorial(Transform hud, string name, string text, params object[] fields)
		{
			GameObject card = Obj(name, hud, default(Vector3), false);
			Text(name + "Text", card.transform, text);
			Add<DeactivatorByKey>(card, fields);
			return card;
		}

		private static TutorActivatedController Unseen(string pref, GameObject trigger)
		{
			return new TutorActivatedController { prefToCheck = pref, neededValueToActivate = 0, GO = trigger };
		}

		/// <summary>The hints: tutorial cards behind triggers kept only while unseen, and a speaking portrait.</summary>
		private static void Tutorials(LevelParts parts)
		{
			Transform world = parts.World, hud = parts.Hud.transform;
			GameObject jump = Tutorial(hud, "TutorialJump", "Press W to jump over the spikes", "neededKeys",
				new[] { KeyCode.W, KeyCode.UpArrow, KeyCode.Space }, "preferKey", "TutorialJump", "isJump", true);
			GameObject jumpTrigger = Zone("JumpHintTrigger", world, new Vector3(70.5f, 1.5f, 0f), new Vector3(1f, 3f, 4f));
			Add<Activator>(jumpTrigger, "myTutorial", jump);

			GameObject gate = Tutorial(hud, "TutorialGate", "Stand on the plate, or throw the crate onto it, to open the gate",
				"isAnyKeyNeeded", true, "preferKey", "TutorialGate");
			GameObject gateTrigger = Zone("GateHintTrigger", world, new Vector3(104.5f, 1.5f, 0f), new Vector3(2f, 3f, 4f));
			Add<RunActivator>(gateTrigger, "myTutorial", gate, "timerToActivate", 1.5f);

			GameObject rune = Tutorial(hud, "TutorialRune", "Press K at the obelisk and watch an ad for runes",
				"isAnyKeyNeeded", true, "preferKey", "TutorialRune");
			GameObject runeTrigger = Zone("RuneHintTrigger", world, new Vector3(121.5f, 1.5f, 0f), new Vector3(1f, 3f, 4f));
			Add<Activator>(runeTrigger, "myTutorial", rune);

			Add<ActivateLevelTutorials>(Obj("LevelTutorials"), "TutorActivatedControllers", new[]
			{
				Unseen("TutorialJump", jumpTrigger), Unseen("TutorialGate", gateTrigger), Unseen("TutorialRune", runeTrigger)
			});

			// The portrait line at the one-way platform.
			GameObject dialog = Obj("HintDialog", hud, default(Vector3), false);
			GameObject frame = Image("HintFrame", dialog.transform).gameObject;
			Text("HintText", frame.transform, "Swipe down to drop through the platform");
			Image("HintPortrait", dialog.transform);
			Add<LevelTextActivator>(Zone("OneWayHint", world, new Vector3(139f, 3.5f, 0f), new Vector3(6f, 7f, 4f)), "myGO", dialog);
		}

		/// <summary>The hero's weapon trail, hurt voice and heal, respawn and stun auras.</summary>
		private static void HeroEffects(LevelParts parts)
		{
			Transform hero = parts.Hero.transform;
			GameObject trail = Obj("WeaponTrail", hero, new Vector3(0f, 1f, 0.6f));
			Add<TrailController>(trail, "_xWeaponTrail", Add<Xft.XWeaponTrail>(trail));

			GameObject voice = Obj("HurtVoice", hero);
			Source(voice, "hurt");
			Add<GenderedPlayerTakeDamageSound>(voice, "_takeDamageAudioClips", new[] { new AudioClip { name = "hurt_1" }, new AudioClip { name = "hurt_2" } });

			Add<CharacterParticles>(parts.Hero, "_healingTransform", Obj("HealPoint", hero).transform,
				"_healingParticlesPoolName", AvailablePools.HealingAuraPool, "_respawnTransform", Obj("RespawnAuraPoint", hero).transform,
				"_respawnParticlesPoolName", AvailablePools.RespawnAuraPool, "_stunTransform", Obj("StunPoint", hero, new Vector3(0f, 2f, 0f)).transform,
				"_stunParticlesPoolName", AvailablePools.StunStarsPool);
		}

		/// <summary>The results popup and the no-energy popup.</summary>
		private static void Popups(LevelParts parts)
		{
			Transform hud = parts.Hud.transform;
			HUDUIManager manager = parts.Hud.GetComponent<HUDUIManager>();

			GameObject completed = Obj("LevelCompleted", hud);
			GameObject wrap = Obj("LevelCompletedPopup", completed.transform);
			Transform w = wrap.transform;
			UILevelCompleted results = Add<UILevelCompleted>(completed);
			Add<UILevelCompleted>(completed, "_levelCompletedPopupWrap", wrap, "_titleText", Text("ResultsTitle", w),
				"_coinsResultGoalText", Text("CoinsResult", w), "_coinsResultMultipliedText", Text("CoinsMultiplied", w),
				"_timeResultGoalText", Text("KillsResult", w), "_runesResultGoalText", Text("RunesResult", w),
				"_coinsStarIcon", Image("CoinsStar", w).gameObject, "_timeStarIcon", Image("KillsStar", w).gameObject,
				"_runesStarIcon", Image("RunesStar", w).gameObject,
				"_loadLevelButton", Button("NextButton", w, results.OnNextClick), "_menuButton", Button("MenuButton", w, results.OnMenuButtonClick));

			GameObject noEnergy = Obj("NoEnergyPopup", hud, default(Vector3), false);
			Text("NoEnergyText", noEnergy.transform, "Out of energy");
			GameObject widget = Obj("Energy", hud);
			UIEnergyManager energy = Add<UIEnergyManager>(widget, "_noEnergyPopup", noEnergy, "_energyTimerText", Text("EnergyTimer", widget.transform),
				"_energyCountText", Text("EnergyCount", widget.transform));
			Button("NoEnergyAdButton", noEnergy.transform, manager.OnNoEnergyPopupAdButton);
			Button("NoEnergyCloseButton", noEnergy.transform, energy.CloseNoEnergyPopup);
		}
	}
}
