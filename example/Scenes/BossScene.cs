using Lean;
using SmartLocalization.Editor;
using SymeRio;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The boss level `level_15` (level id 14, the last of season 1): the common level parts, the intro trigger
	/// (CinematicCameraMove), the boss (BossAI: melee and ranged attacks, a run, a minion spawn, a continuous attack),
	/// its dialogue lines, the comic after its death and the door it keeps shut; left of the start, behind their
	/// triggers (ComicsInitiator), the other comics (Comics1, Comics3, Comics4, Comics5, ComicsController).
	/// </summary>
	public static class BossScene
	{
		public static void Create()
		{
			LevelParts parts = LevelScene.Common(14);
			Transform world = parts.World;
			parts.Goal.transform.position = new Vector3(40f, 1f, 0f);
			// The comics gallery lies left of the start (see the end), so the left edge's wall stands past it.
			parts.LeftCameraEdge.GetComponent<BoxCollider>().center = new Vector3(-30f, 4f, 0f);

			// The speakers' portraits that FrameController loads for the comics' phrases.
			Resources.Register("Jarl", new Sprite { name = "Jarl" });
			Resources.Register("Gnome", new Sprite { name = "Gnome" });

			parts.Pools[AvailablePools.WolfBossMinionPool].Prefab = Prefab("WolfMinion", Minion);
			parts.Pools[AvailablePools.BossBearWarriorProjectilePool].Prefab = Prefab("BossProjectile", Projectile);

			// The arena: the intro trigger, the boss, the door to the goal.
			GameObject trigger = Obj("BossTrigger", world, new Vector3(10f, 2f, 0f));
			trigger.layer = LevelScene.HeroOnlyLayer;
			Box(trigger, new Vector3(1f, 4f, 4f), true);
			Add<AudioSource>(trigger).clip = new AudioClip { name = "boss_intro" };
			Add<CinematicCameraMove>(trigger, "_moveTime", 1f, "_zoomTime", 0.5f, "_timePause", 0.5f);

			BossAI boss = Boss(world);
			Add<BossAI>(boss.gameObject, "comics", BossComic(parts.Canvas, boss));

			Transform openPoint = Obj("BossDoorOpen", world, new Vector3(32f, 8.5f, 0f)).transform;
			GameObject door = LevelScene.Solid("BossDoor", world, new Vector3(32f, 2.5f, 0f), new Vector3(1f, 5f, 4f), LevelScene.GroundLayer);
			Add<MoveToPoints>(door, "_waypoints", new[] { openPoint }, "_speed", 3f).enabled = false;
			Add<BossDoor>(door);

			GameObject linePrefab = Prefab("DialogueLine", go =>
			{
				Image icon = Image("CharacterIcon", go.transform);
				Text text = Text("DialogueText", go.transform);
				Add<UIInfoPopup>(go, "_characterIcon", icon, "_text", text);
			});
			Sprite bossIcon = new Sprite { name = "boss_icon" }, heroIcon = new Sprite { name = "hero_icon" };
			Add<DialogueManager>(Obj("DialogueManager"),
				"_dialogueIntroLines", new[]
				{
					Line(linePrefab, bossIcon, "dialogue.boss_1.intro.0"), Line(linePrefab, heroIcon, "dialogue.boss_1.intro.1"),
					Line(linePrefab, bossIcon, "dialogue.boss_1.intro.2")
				},
				"_dialogueOutroLines", new[]
				{
					Line(linePrefab, bossIcon, "dialogue.boss_1.outro.0"), Line(linePrefab, heroIcon, "dialogue.boss_1.outro.1")
				});

			// The comics gallery, left of where the run-in starts.
			Comic<Comics1>(parts.Canvas, world, -16f, 1, 3, "BlackFone", "Flasher", "FoneBack", "FoneFront", "Man1", "Man2");
			Comic<Comics3>(parts.Canvas, world, -19f, 3, 3, "BlackFone", "Flasher", "FoneBack", "FoneFront", "Man1", "Man2", "Man3");
			Comic<Comics4>(parts.Canvas, world, -22f, 4, 2, "BlackFone", "Flasher", "FoneBack", "Man1", "Man2");
			Comic<Comics5>(parts.Canvas, world, -25f, 5, 3, "BlackFone", "Flasher", "FoneBack", "FoneFront", "Man1", "Man2", "Spiders");
			ComicController(parts.Canvas, world, -28f);
		}

		/// <summary>Sets a serialized object's fields by name: Fill(x, "field", value, ...).</summary>
		private static T Fill<T>(T target, params object[] fields)
		{
			for (int i = 0; i + 1 < fields.Length; i += 2) Set(target, (string)fields[i], fields[i + 1]);
			return target;
		}

		/// <summary>
		/// The boss, facing the way in: body, sight, attack, breath and head (recoil) zones, the mesh with its animator,
		/// and the actions it loops through: minion spawn (4), melee (1), run (3), ranged (2), continuous breath (12).
		/// It waits, disabled and invulnerable, until the intro dialogue ends.
		/// </summary>
		private static BossAI Boss(Transform world)
		{
			GameObject boss = Obj("Boss", world, new Vector3(22f, 1.25f, 0f));
			boss.tag = "Enemy";
			boss.layer = LevelScene.EnemyLayer;
			boss.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
			Add<Rigidbody>(boss);
			Box(boss, new Vector3(1.5f, 2.5f, 1.5f)).material = LevelScene.Frictionless();
			Add<AudioSource>(boss);
			Add<CharacterMotor>(boss, "sidescroller", true);
			Add<DealDamage>(boss, "_stunTime", 0.2f);
			Add<Health>(boss, "_maxHealth", 100, "_invulnerable", true, "_deathAudioClip", new AudioClip { name = "boss_death" });
			Add<BossBehaviorState>(boss);
			Transform rangedStart = Obj("RangedStart", boss.transform, new Vector3(0f, 0.5f, 1f)).transform;
			Add<RangedAttack>(boss, "_poolName", AvailablePools.BossBearWarriorProjectilePool, "_rangedStart", rangedStart);

			GameObject mesh = Obj("Mesh", boss.transform);
			Animator animator = Add<Animator>(mesh);
			Add<EnemyAnimationEvents>(mesh);
			Add<BossAnimatorClips>(mesh);
			GameObject flash = Obj("Flash", mesh.transform);
			GameObject moveSound = Obj("MoveSound", boss.transform);
			Add<AudioSource>(moveSound).clip = new AudioClip { name = "boss_steps" };
			Add<MovingBossSound>(moveSound);

			TriggerParent sight = LevelScene.Zone(boss, "SightTrigger", Vector3.zero, new Vector3(30f, 4f, 4f));
			TriggerParent attack = LevelScene.Zone(boss, "AttackTrigger", new Vector3(0f, 0f, 1.4f), new Vector3(1.4f, 2.5f, 1.4f));
			TriggerParent breathZone = LevelScene.Zone(boss, "BreathTrigger", new Vector3(0f, 0f, 2.5f), new Vector3(4f, 2.5f, 2f));
			TriggerParent recoil = LevelScene.Zone(boss, "RecoilTrigger", new Vector3(0f, 1.5f, 0f), new Vector3(1.8f, 0.6f, 1.8f));
			ParticleSystem breath = Add<ParticleSystem>(Obj("Breath", breathZone.transform));

			BossAttack melee = Fill(new BossAttack(), "_id", 1, "_damage", 10, "_enemyAttackMode", EnemyAttackMode.Melee, "_animatorKey", "Attack",
				"_swingTime", 0.6f, "_afterWaitTimesRandom", new[] { 0.8f, 1.2f }, "_attackTrigger", attack, "_rangedAimRandoms", new Transform[0],
				"_pushForce", 6f, "_audioClip", new AudioClip { name = "boss_swing" }, "_audioClipImpact", new AudioClip { name = "boss_impact" },
				"_impactTransform", attack.transform, "_meleeAttackImpactParticlesPoolName", AvailablePools.HitParticlePool);
			BossAttack ranged = Fill(new BossAttack(), "_id", 2, "_damage", 10, "_enemyAttackMode", EnemyAttackMode.Ranged, "_animatorKey", "Throw",
				"_swingTime", 0.5f, "_afterWaitTimesRandom", new[] { 1f }, "_rangedAimRandoms", new Transform[0],
				"_audioClip", new AudioClip { name = "boss_throw" });
			BossRun run = Fill(new BossRun(), "_id", 3, "_animatorKey", "Run", "_accelerationModifier", 2f,
				"_destinationTarget", Obj("BossRunTarget", world, new Vector3(13f, 1.25f, 0f)).transform, "_afterWaitTimesRandom", new[] { 1f },
				"_timedRunTime", 3f, "_pushForce", 8f);
			BossSpawn spawn = Fill(new BossSpawn(), "_id", 4, "_animatorKey", "Cast", "_swingTime", 0.5f, "_afterWaitTimesRandom", new[] { 1f },
				"_enemySpawnPoolName", AvailablePools.WolfBossMinionPool, "_spawnCount", 2,
				"_spawnPointTransforms", new[]
				{
					Obj("MinionSpawn1", world, new Vector3(16f, 0.5f, 0f)).transform, Obj("MinionSpawn2", world, new Vector3(27f, 0.5f, 0f)).transform
				},
				"_spawnAfterAllDespawned", true, "_audioClip", new AudioClip { name = "boss_howl" });
			BossContinuousAttack breathAttack = Fill(new BossContinuousAttack(), "_id", 12, "_damage", 10, "_animatorKey", "Breath",
				"_swingTime", 0.5f, "_continuousTime", 1.5f, "_afterWaitTimesRandom", new[] { 1f }, "_attackTrigger", breathZone,
				"_particleSystem", breath, "_audioClip", new AudioClip { name = "boss_breath" });

			BossAI ai = Add<BossAI>(boss, "acceleration", 20f, "deceleration", 8f, "speedLimit", 4f, "pushForce", 6f, "pushHeight", 4f,
				"_recoilDamage", 10, "chaseStopDistance", 1.5f,
				"_bossAttacks", new[] { melee, ranged }, "_bossContinuousAttacks", new[] { breathAttack }, "_bossSpawns", new[] { spawn },
				"_bossRuns", new[] { run }, "_iBossExecutableSequenceIds", new[] { 4, 1, 3, 2, 12 }, "_stunDuration", 0.1f,
				"_flashObject", flash, "animatorController", animator, "sightTrigger", sight, "_recoilTrigger", recoil);
			ai.enabled = false;
			return ai;
		}

		/// <summary>A wolf the boss calls (BossMinion): the level's enemy body, without a patrol, that chases the hero and bites.</summary>
		private static void Minion(GameObject go)
		{
			LevelScene.EnemyBody(go, new Vector3(1f, 1f, 1.4f), new Vector3(20f, 3f, 4f), new Vector3(1f, 1f, 1f), "wolf_bite");
			Add<DealDamage>(go, "_stunTime", 0.2f);
			Add<Health>(go, "_maxHealth", 20, "_deathAudioClip", new AudioClip { name = "wolf_death" });
			Add<EnemyAI>(go, "speedLimit", 5f, "pushForce", 4f, "pushHeight", 2f);
			Add<BossMinion>(go, "_spawnParticlesPoolName", AvailablePools.SmokePuffPool);
		}

		/// <summary>The boss's thrown shot (RangedProjectile), back to its pool on a hit or after 3 seconds.</summary>
		private static void Projectile(GameObject go)
		{
			go.layer = LevelScene.EnemyTriggerLayer;
			Box(go, new Vector3(0.5f, 0.5f, 0.5f), true);
			Add<RangedProjectile>(go, "_speed", 8f, "_pushHeight", 2f, "_pushForce", 4f);
			Add<LeanPooledDespawnTimeout>(go, "_despawnPoolName", AvailablePools.BossBearWarriorProjectilePool, "_timeoutTime", 3f);
		}

		private static DialogueLine Line(GameObject prefab, Sprite icon, string key)
		{
			return Fill(new DialogueLine(), "_dialogueLinePrefab", prefab, "_dialogueCharacterIcon", icon, "_localizedKey", key);
		}

		/// <summary>
		/// A comic's phrase (PhrazeController), hidden until its turn: the bubble frame (FrameController sizes it to the
		/// text), the speaker's portrait, and the localized text as its last child.
		/// </summary>
		private static PhrazeController Phrase(Transform parent, string name, string key)
		{
			GameObject phrase = Obj(name, parent, default(Vector3), false);
			PhrazeController controller = Add<PhrazeController>(phrase);
			GameObject frame = new GameObject("Frame", typeof(RectTransform));
			frame.transform.SetParent(phrase.transform, false);
			Add<Image>(frame);
			Image("Portrait", phrase.transform);
			Text text = Text("PhraseText", phrase.transform);
			Add<LocalizedText>(text.gameObject, "localizedKey", key);
			Add<FrameController>(frame, "text", text, "MyRect", frame.transform);
			return controller;
		}

		private static PhrazeController[] Phrases(Transform parent, string keyPrefix, int count)
		{
			PhrazeController[] phrases = new PhrazeController[count];
			for (int i = 0; i < count; i++) phrases[i] = Phrase(parent, "Phrase" + (i + 1), keyPrefix + "." + i);
			return phrases;
		}

		private static Image Hidden(string name, Transform parent)
		{
			Image image = Image(name, parent);
			image.gameObject.SetActive(false);
			return image;
		}

		private static AudioClip[] Voices(string name, int count)
		{
			AudioClip[] clips = new AudioClip[count];
			for (int i = 0; i < count; i++) clips[i] = new AudioClip { name = name + "_" + i };
			return clips;
		}

		/// <summary>The trigger that opens a comic once, when the hero walks in.</summary>
		private static void Initiator(Transform world, string name, float x, GameObject comic)
		{
			GameObject go = Obj(name, world, new Vector3(x, 2f, 0f));
			go.layer = LevelScene.HeroOnlyLayer;
			Box(go, new Vector3(1f, 4f, 4f), true);
			Add<ComicsInitiator>(go, "myComics", comic);
		}

		/// <summary>The comic after the boss's death (Comics): three phrases, the hero from the first, the boss from the second.</summary>
		private static GameObject BossComic(Transform canvas, BossAI boss)
		{
			GameObject root = Obj("BossComic", canvas, default(Vector3), false);
			Transform t = root.transform;
			Comics comic = Add<Comics>(root);
			GameObject texts = Obj("Texts", t, default(Vector3), false);
			GameObject tap = Button("ComicTap", t, comic.Tap).gameObject;
			tap.SetActive(false);
			GameObject exit = Button("ComicExit", t, comic.HideComics).gameObject;
			exit.SetActive(false);
			Add<Comics>(root, "MyAudioSource", Add<AudioSource>(root), "Background", Hidden("Background", t), "Fronts", new[] { Hidden("Front", t) },
				"TapButton", tap, "ExitButton", exit, "Flasher", Hidden("Flasher", t), "Texts", texts,
				"Persons", new[] { Hidden("Hero", t), Hidden("Boss", t) }, "showTime", new[] { 0, 1 }, "hideTime", new int[0],
				"PhrazeControllers", Phrases(texts.transform, "comics.boss_1", 3), "audioClips", Voices("comic_boss", 3), "bossAI", boss);
			return root;
		}

		/// <summary>
		/// Comics1, Comics3, Comics4 or Comics5 (one shape): its phrases and their voices, the images named as their fields
		/// (the layers, the men, the spiders), the tap button; its trigger at x opens it.
		/// </summary>
		private static void Comic<T>(Transform canvas, Transform world, float x, int number, int phraseCount, params string[] images)
			where T : MonoBehaviour
		{
			GameObject root = Obj("Comic" + number, canvas, default(Vector3), false);
			Transform t = root.transform;
			T comic = Add<T>(root);
			PhrazeController[] phrases = Phrases(t, "comics." + number, phraseCount);
			Fill(comic, "clips", Voices("comic" + number, phraseCount), "Phrazes", phrases, "PhrazeControllers", phrases);
			foreach (string image in images) Set(comic, image, Image(image, t));
			// The button's listener names its method, as in a scene file.
			UnityAction onTap = (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), comic, "OnTap");
			Fill(comic, "TapButton", Button("ComicTap", t, onTap), "myAudio", Add<AudioSource>(root));
			Initiator(world, root.name + "Trigger", x, root);
		}

		/// <summary>ComicsController: two speakers and their phrases, everything hidden until it shows them.</summary>
		private static void ComicController(Transform canvas, Transform world, float x)
		{
			GameObject root = Obj("ComicController", canvas, default(Vector3), false);
			Transform t = root.transform;
			ComicsController comic = Add<ComicsController>(root);
			PhrazeController[] phrases = Phrases(t, "comics.controller", 2);
			GameObject tap = Button("ComicTap", t, comic.OnTap).gameObject;
			tap.SetActive(false);
			Add<ComicsController>(root, "Phrazes", phrases, "PhrazeControllers", phrases, "BlackFone", Hidden("BlackFone", t),
				"Flasher", Hidden("Flasher", t), "Fone", Hidden("Fone", t), "Interlocutor1", Hidden("Interlocutor1", t),
				"Interlocutor2", Hidden("Interlocutor2", t), "TapButton", tap);
			Initiator(world, "ComicControllerTrigger", x, root);
		}
	}

	/// <summary>
	/// The engine's part for the boss's animator (its controller and clips): the first "Death" trigger (zero health) takes
	/// it to the beaten pose, the second (sent when the outro dialogue ends) plays the death clip, whose animation event
	/// at the end calls EnemyAnimationEvents.DeathAnimationEnd. A transition consumes its trigger.
	/// </summary>
	public class BossAnimatorClips : MonoBehaviour
	{
		private const float DeathClipLength = 1.5f;

		private static readonly int DeathHash = Animator.StringToHash("Death");

		private Animator _animator;
		private EnemyAnimationEvents _events;
		private int _deathTriggers;
		private float _deathClipEnd = -1f;

		private void Awake()
		{
			_animator = GetComponent<Animator>();
			_events = GetComponent<EnemyAnimationEvents>();
		}

		private void Update()
		{
			if (_animator.parameters.TryGetValue(DeathHash, out object value) && value is bool set && set)
			{
				_animator.parameters.Remove(DeathHash);
				if (++_deathTriggers == 2) _deathClipEnd = Time.time + DeathClipLength;
			}

			if (_deathClipEnd >= 0f && Time.time >= _deathClipEnd)
			{
				_deathClipEnd = -1f;
				_events.DeathAnimationEnd();
			}
		}
	}
}
