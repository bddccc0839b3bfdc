/*
 * Applies damage, healing and knockback. Attack builds a push direction from this object to the
 * victim and pushes a victim that has no Health. If the victim has an enabled Health and is not
 * invulnerable, or if the call heals, Attack subtracts dmg, so a negative dmg heals, and raises a
 * static event chosen by the victim's tag. Player hits can also stun through the PlayerMove
 * singleton. _pushOnInvulnerable decides whether invulnerable or disabled targets are still
 * knocked back.
 */
using UnityEngine;

public class DealDamage : MonoBehaviour
{
	public delegate void DealDamageAction(object sender, DealDamageActionArgs e);
    public static event DealDamageAction OnEnemyTakeDamage;
    public static event DealDamageAction OnPlayerTakeDamage;     
    public static event DealDamageAction OnPlayerRestoreHealth;

    [SerializeField] 
	private bool _pushOnInvulnerable;
    [SerializeField] 
	private float _stunTime;

    private Health health;
	/// <summary>
	/// Reset on every Attack call and read by Push.
	/// </summary>
	private Rigidbody _victimRigidbody;

	/// <summary>
	/// Zeroing velocity first makes the knockback independent of prior motion; impulses scale by
	/// mass, and missing or kinematic bodies are skipped.
	/// </summary>
	private void Push(Vector3 pushDir, float pushForce, float pushHeight)
	{
		if (_victimRigidbody && !_victimRigidbody.isKinematic)
		{
			_victimRigidbody.velocity = new Vector3(0, 0, 0);
			_victimRigidbody.AddForce(pushDir.normalized * pushForce, ForceMode.Impulse);
			_victimRigidbody.AddForce(Vector3.up * pushHeight, ForceMode.Impulse);
		}
	}

	public void Attack(GameObject victim, int dmg, float pushHeight, float pushForce, bool disableStun = false)
	{
		if (victim == null)
		{
			return;
		}

		Vector3 heading = victim.transform.position - transform.position;
		heading.y = 0; //ignore y
		// A tenth of pushHeight, e.g. 6 gives 0.6, tilts the direction slightly upward before Push
		// normalizes it.
		heading.y = pushHeight * 0.1f;
		_victimRigidbody = victim.GetComponent<Rigidbody>();
		health = victim.GetComponent<Health>();

		if (health == null)
		{
			Push(heading, pushForce, pushHeight);
			return;
		}

        if (health)
        {
	        // Healing goes through even when the target is invulnerable.
	        if ((!health.Invulnerable) || dmg < 0) //not invulnerable or healing
	        {
		        if (health.enabled)
		        {
                    Push(heading, pushForce, pushHeight);
			        // Subtracting a negative dmg raises health, e.g. dmg -2 adds 2.
			        health.CurrentHealth -= dmg;
			        // Snapshot taken after the change, so listeners see the new health.
			        DealDamageActionArgs args = new DealDamageActionArgs(health.MaxHealth, health.currentHealth, victim);
			        if (victim.CompareTag("Player"))
			        {
				        // dmg 0 raises neither player event.
				        if (OnPlayerTakeDamage != null && dmg > 0)
				        {
					        OnPlayerTakeDamage(this, args);
				        }
				        if (OnPlayerRestoreHealth != null && dmg < 0)
				        {
					        OnPlayerRestoreHealth(this, args);
				        }

				        if (_stunTime > 0 && disableStun == false)
				        {
					        // Only the player is stunned, and only when _stunTime is positive and
					        // the caller did not pass disableStun.
					        Singleton<PlayerMove>.Instance.Stun(_stunTime, true);
				        }
			        }
			        else
			        {
				        // Raised for every non-Player victim, including heals and zero damage.
				        if (OnEnemyTakeDamage != null)
				        {
					        OnEnemyTakeDamage(this, args);
				        }
			        }
                }
		        else if (_pushOnInvulnerable)
		        {
			        Push(heading, pushForce, pushHeight);
		        }
	        }
	        else
	        {
		        if (_pushOnInvulnerable)
		        {
					Push(heading, pushForce, pushHeight);
		        }
	        }
        }
	}
}
