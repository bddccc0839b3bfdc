using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class BossDebug
	{
		[Fact]
		public void Trace()
		{
			using (Session game = new Session())
			{
				StringWriter log = new StringWriter();
				BossAI.OnActionStart += a => log.WriteLine("ACTION START " + a.BossExecutable.GetType().Name + " " + a.BossExecutable.Id);
				BossAI.OnActionEnd += a => log.WriteLine("ACTION END " + a.BossExecutable.GetType().Name + " " + a.BossExecutable.Id);
				game.Do("load level_15", "wait 2", "axis Horizontal 1 2.5", "wait 2", "click DialogueNextButton", "click DialogueNextButton", "click DialogueNextButton", "wait 1.5");
				Health boss = BossAI.Instance.Health;
				Health hero = GameObject.Find("Player").GetComponent<Health>();
				for (int i = 0; i < 1000; i++)
				{
					float px = GameObject.Find("Player").transform.position.x;
					float bx = px + System.Linq.Enumerable.First(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Select(System.Linq.Enumerable.Where(Host.FindAll<Health>(), h => h.enabled && h.CompareTag("Enemy")), h => h.transform.position.x - px), x => Mathf.Abs(x)));
					string cmd = (bx - px > 2f) ? "axis Horizontal 1 0.1" : (px - bx > 2f ? "axis Horizontal -1 0.1" : "press K");
					string o = game.Do(cmd);
					BossBehaviorState st = BossAI.Instance ? BossAI.Instance.GetComponent<BossBehaviorState>() : null;
					log.WriteLine(i + " " + cmd + " P=" + GameObject.Find("Player").transform.position + " B=" + (BossAI.Instance ? BossAI.Instance.transform.position.ToString() : "-") + " bossHP=" + boss.currentHealth + " heroHP=" + hero.currentHealth
						+ (st == null ? "" : " mode=" + st.EnemyAttackMode + " run=" + st.Running + " spawn=" + st.Spawning + " cont=" + st.ContinuousAttack + " sw=" + st.Swinging + " stun=" + st.Stunned) + " " + o.Replace("\n", " | "));
					if (boss.currentHealth <= 0) break;
				}
				log.WriteLine(game.Do("wait 1", "click DialogueNextButton", "click DialogueNextButton", "wait 2.5"));
				for (int k = 0; k < 12; k++) { log.WriteLine("--" + k + " w=" + string.Join(",", System.Linq.Enumerable.Select(Host.FindAll<PhrazeController>(), p => p.name + ":" + p.isWriting)) + game.Do("texts").Replace("\0", "").Replace("\n", " | ")); log.WriteLine(game.Do("click ComicTap")); }
				File.WriteAllText("/tmp/bossdbg/trace.txt", log.ToString());
			}
		}
	}
}
