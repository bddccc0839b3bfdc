/*
 * Plays the first boss level through a Session, whose Do runs start-program commands in order and
 * returns what they print. The tests check the intro dialogue, when the boss takes damage, its
 * death, the comics and the door. Intro, Fight, Wake and ReadComic are shared step sequences that
 * advance game time; all but Wake expect level_15 to be loaded already. Boss action names come
 * from the static BossAI.OnActionStart and OnActionEnd events. Each handler is removed in a
 * finally block, because a static event outlives the session and would keep recording in later
 * tests.
 */
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BossTests
	{
		/// <summary>Lets the run-in end, walks the hero into the intro trigger and lets the camera reach the boss.</summary>
		private static string Intro(Session game)
		{
			// The closing texts command makes the returned string list the shown texts, and
			// callers search it for the first dialogue line.
			return game.Do("wait 2", "axis Horizontal 1 2.5", "wait 2", "texts");
		}

		/// <summary>An object under the Canvas, shown or hidden.</summary>
		private static GameObject UI(string name)
		{
			// The search passes includeInactive true, so hidden panels are found too. First throws
			// if no object has that name, which fails the test.
			return GameObject.Find("Canvas").GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
		}

		/// <summary>
		/// Expected strings use the same localization lookup as the game, so no assertion is tied
		/// to one language.
		/// </summary>
		private static string Text(string key) { return LanguageManager.Instance.GetTextValue(key); }

		/// <summary>The hero closes in on the nearest enemy and swings (K) until the boss is at zero health.</summary>
		private static void Fight(Session game)
		{
			Health boss = BossAI.Instance.Health;
			Transform hero = GameObject.Find("Player").transform;
			// The loop is capped at 1000 steps, so a stuck fight ends at the assert below instead
			// of hanging.
			for (int i = 0; i < 1000 && boss.currentHealth > 0; i++)
			{
				// gap is the signed x distance from the hero to the nearest enabled enemy health,
				// boss or minion. For example, +5 means that enemy is 5 units to the right.
				float gap = Host.FindAll<Health>().Where(h => h.enabled && h.CompareTag("Enemy")).Select(h => h.transform.position.x - hero.position.x)
					.OrderBy(x => Mathf.Abs(x)).First();
				// Beyond 2 units either way the hero walks 0.1 s toward the enemy; within 2 units
				// it presses K. For example, gap 3.1 gives a step right and gap -1.5 gives an
				// attack.
				game.Do(gap > 2f ? "axis Horizontal 1 0.1" : gap < -2f ? "axis Horizontal -1 0.1" : "press K");
			}
			Assert.Equal(0, boss.currentHealth);
		}

		private static float DoorHeight() { return GameObject.Find("BossDoor").transform.position.y; }

		[Fact]
		public void TheIntroDialogueTheFightTheOutroTheComicAndTheDoor()
		{
			List<string> actions = new List<string>();
			// Records each boss action's type name as it starts, so the first three can be checked
			// in order.
			System.Action<BossActionArgs> record = a => actions.Add(a.BossExecutable.GetType().Name);
			BossAI.OnActionStart += record;
			try
			{
				using (Session game = new Session())
				{
					game.Do("load level_15");
					Assert.Contains("DialogueText: " + Text("dialogue.boss_1.intro.0"), Intro(game));
					Assert.Contains("DialogueText: " + Text("dialogue.boss_1.intro.1"), game.Do("click DialogueNextButton", "texts"));
					Assert.Contains("DialogueText: " + Text("dialogue.boss_1.intro.2"), game.Do("click DialogueNextButton", "texts"));
					// The third Next closes the dialogue, and 1.5 s later no dialogue text is
					// shown.
					Assert.DoesNotContain("DialogueText", game.Do("click DialogueNextButton", "wait 1.5", "texts"));

					Fight(game);
					Assert.Equal(new[] { "BossSpawn", "BossAttack", "BossRun" }, actions.Take(3));
					Assert.Contains("DialogueText: " + Text("dialogue.boss_1.outro.0"), game.Do("wait 1", "texts"));
					Assert.False(UI("BossComic").activeSelf);
					Assert.Contains("DialogueText: " + Text("dialogue.boss_1.outro.1"), game.Do("click DialogueNextButton", "texts"));

					// pos Boss runs after the outro and the 3 s wait, so its "no object Boss"
					// output shows the boss object is gone by then.
					string comic = game.Do("click DialogueNextButton", "wait 3", "pos Boss", "click ComicTap", "texts");
					Assert.Contains("no object Boss", comic);
					Assert.Contains("PhraseText: " + Text("comics.boss_1.0"), comic);
					// The open comic keeps time stopped while the door has already risen to 8.5,
					// checked to two decimal places.
					Assert.Equal(0f, Time.timeScale);
					Assert.Equal(8.5f, DoorHeight(), 2);
					Assert.Contains("KillFirstBossProgress = 1", game.Do("prefs KillFirstBossProgress"));
					Assert.Contains("KillsText: 3/10", game.Do("texts"));
				}
			}
			finally
			{
				BossAI.OnActionStart -= record;
			}
		}

		[Fact]
		public void TheBossTakesHitsOnlyAfterTheIntroDiesOnceAndCountsOnce()
		{
			using (Session game = new Session())
			{
				// Two passes in one session check that a reload gives a fresh boss and that the
				// saved progress stays at 1 after the second kill.
				for (int replay = 0; replay < 2; replay++)
				{
					game.Do("load level_15");
					GameObject bossObject = BossAI.Instance.gameObject;
					Health boss = BossAI.Instance.Health;
					DealDamage hero = GameObject.Find("Player").GetComponent<DealDamage>();
					int zeroes = 0;
					// The handler goes on this pass's boss only, so zeroes counts just this load's
					// zero-health events.
					boss.OnZeroHealth += () => zeroes++;

					hero.Attack(bossObject, 10, 0f, 0f);
					// Before the intro the boss ignores hits, so the 10 damage leaves it at 100.
					Assert.Equal(100, boss.currentHealth);

					Intro(game);
					game.Do("click DialogueNextButton", "click DialogueNextButton", "click DialogueNextButton");
					hero.Attack(bossObject, 90, 0f, 0f);
					// After the intro, 90 damage takes 100 down to 10, and a second later the door
					// sits at 2.5.
					Assert.Equal(10, boss.currentHealth);
					game.Do("wait 1");
					Assert.Equal(2.5f, DoorHeight(), 2);

					hero.Attack(bossObject, 10, 0f, 0f);
					hero.Attack(bossObject, 10, 0f, 0f);
					game.Do("wait 3");
					// Two more 10-point hits: the first takes the boss to 0, and the second must
					// neither lower it further nor raise OnZeroHealth again.
					Assert.Equal(1, zeroes);
					Assert.Equal(0, boss.currentHealth);
					Assert.Equal(8.5f, DoorHeight(), 2);
					Assert.Contains("KillFirstBossProgress = 1", game.Do("prefs KillFirstBossProgress"));
				}
			}
		}

		/// <summary>
		/// Loads the boss level, sets the boss up while it sleeps, ends the intro, stuns the boss in the wait after its first
		/// action if asked, walks the hero to it and names the actions ended in the next seconds.
		/// </summary>
		private static List<string> Wake(Session game, System.Action<BossAI> setUp, bool stun = false)
		{
			List<string> ends = new List<string>();
			System.Action<BossActionArgs> record = a => ends.Add(a.BossExecutable.GetType().Name);
			BossAI.OnActionEnd += record;
			try
			{
				game.Do("load level_15");
				setUp(BossAI.Instance);
				Intro(game);
				game.Do("click DialogueNextButton", "click DialogueNextButton", "click DialogueNextButton");
				// This waits up to 200 steps of 0.02 s (4 s of game time) for the first action to
				// end, so a stun lands in the wait after that action.
				for (int i = 0; i < 200 && ends.Count == 0; i++) game.Do("wait 0.02");
				if (stun) BossAI.Instance.Stun();
				// The hero walks right for 1.5 s into range, and the later actions end during the
				// next 5 s.
				game.Do("axis Horizontal 1 1.5", "wait 5");
				return ends;
			}
			finally
			{
				BossAI.OnActionEnd -= record;
			}
		}

		[Fact]
		public void AStunInTheWaitAfterAnActionDoesNotStallTheBoss()
		{
			using (Session game = new Session())
				Assert.Equal(new[] { "BossSpawn", "BossAttack" }, Wake(game, boss => { }, true).Take(2));
		}

		[Fact]
		public void AMeleeAttackWithNoTargetNeedsNoAttackTrigger()
		{
			using (Session game = new Session())
			{
				List<string> ends = Wake(game, boss =>
				{
					// The private _bossAttacks array is read by reflection, and its first entry is
					// taken.
					object melee = ((BossAttack[])typeof(BossAI).GetField("_bossAttacks", System.Reflection.BindingFlags.Instance
						| System.Reflection.BindingFlags.NonPublic).GetValue(boss))[0];
					Example.Build.Set(melee, "_attackTrigger", null);
					Example.Build.Set(melee, "_attackNoTarget", true);
				});
				Assert.Equal(new[] { "BossSpawn", "BossAttack" }, ends.Take(2));
			}
		}

		[Fact]
		public void TheBossDiesWithNoFlashObject()
		{
			using (Session game = new Session())
			{
				// _flashObject is cleared before the intro. The killing 100-point hit and the door
				// reaching 8.5 show that death does not need it.
				Wake(game, boss => Example.Build.Set(boss, "_flashObject", null));
				GameObject.Find("Player").GetComponent<DealDamage>().Attack(BossAI.Instance.gameObject, 100, 0f, 0f);
				Assert.True(BossAI.Instance.IsZeroHealth);
				game.Do("wait 3");
				Assert.Equal(8.5f, DoorHeight(), 2);
			}
		}

		/// <summary>Walks the hero left until the comic opens, then taps through it, noting each phrase once typed out.</summary>
		private static List<string> ReadComic(Session game, string name)
		{
			GameObject comic = UI(name);
			// The hero walks left in up to 100 steps of 0.1 s until the named comic opens; the
			// comic stops time.
			for (int i = 0; i < 100 && !comic.activeSelf; i++) game.Do("axis Horizontal -1 0.1");
			Assert.Equal(0f, Time.timeScale);

			List<string> phrases = new List<string>();
			for (int i = 0; i < 40 && comic.activeSelf; i++)
			{
				// Each tap waits a second and then 0.1 s at a time while any PhrazeController is
				// still typing, so every phrase is read complete.
				game.Do("wait 1");
				while (Host.FindAll<PhrazeController>().Any(p => p.isWriting)) game.Do("wait 0.1");
				// Substring(12) drops the 12-character "PhraseText: " prefix. A phrase equal to
				// the last one noted is skipped, so a phrase still shown after a tap is listed
				// only once.
				foreach (string line in game.Do("texts").Split('\n').Where(l => l.StartsWith("PhraseText: ")))
					if (phrases.LastOrDefault() != line.Substring(12)) phrases.Add(line.Substring(12));
				game.Do("click ComicTap");
			}
			Assert.False(comic.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			return phrases;
		}

		private static string[] Keys(string prefix, int count)
		{
			// For example, ("comics.1", 3) gives the localized texts of comics.1.0, comics.1.1 and
			// comics.1.2.
			return Enumerable.Range(0, count).Select(i => Text(prefix + "." + i)).ToArray();
		}

		[Fact]
		public void EachComicStepsThroughItsPhrasesOnTaps()
		{
			using (Session game = new Session())
			{
				game.Do("load level_15", "wait 1");
				// All comics are read in one level load, each walk starting where the previous
				// comic closed.
				Assert.Equal(Keys("comics.1", 3), ReadComic(game, "Comic1"));
				Assert.Equal(Keys("comics.3", 3), ReadComic(game, "Comic3"));
				Assert.Equal(Keys("comics.4", 2), ReadComic(game, "Comic4"));
				Assert.Equal(Keys("comics.5", 3), ReadComic(game, "Comic5"));
				Assert.Equal(Keys("comics.controller", 2), ReadComic(game, "ComicController"));
			}
		}

		[Fact]
		public void ATapWhileAPhraseIsTypedFinishesItAndTheNextTapMovesOn()
		{
			using (Session game = new Session())
			{
				game.Do("load level_15", "wait 1", "axis Horizontal -1 3");
				PhrazeController first = UI("Comic1").GetComponentsInChildren<PhrazeController>(true)[0];
				// This waits in 0.02 s steps for the first phrase to be active and still typing,
				// so the tap below lands mid-phrase.
				for (int i = 0; i < 100 && !(first.gameObject.activeInHierarchy && first.isWriting); i++) game.Do("wait 0.02");
				// The trailing newline makes this match only the full phrase as a whole line, not
				// a partly typed beginning.
				Assert.DoesNotContain("PhraseText: " + Text("comics.1.0") + "\n", game.Do("texts"));
				Assert.Contains("PhraseText: " + Text("comics.1.0") + "\n", game.Do("click ComicTap", "texts"));
				Assert.False(first.isWriting);
				// The second tap moves on, and 1.5 s later the next phrase is shown.
				Assert.Contains("PhraseText: " + Text("comics.1.1"), game.Do("click ComicTap", "wait 1.5", "texts"));
			}
		}
	}
}
