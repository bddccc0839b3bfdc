/*
 * Damaging or healing contact. On collision or trigger entry, each gated by its own flag, it calls
 * DealDamage.Attack on the other object, or for a heal potion grants one to the object named
 * "Player", and then plays a hit sound. Trigger hits can also remove the hazard by deactivating a
 * target or returning it to a LeanPool, with timed particles, and are rate-limited by disabling
 * the component for half a second. Health events zero the push height while the player is at zero
 * health and restore it on death.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(DealDamage))]
[RequireComponent(typeof(AudioSource))]
public class Hazard : MonoBehaviour
{
	public float pushForce = 25f;
	public float pushHeight = 6f;
	public int damage = 1;
	public bool triggerEnter = false;
	public bool collisionEnter = true;
	public AudioClip hitSound;
	public bool isHealPotion = false;
	[SerializeField] private bool _noDamageOnZeroVelocity;
	/// <summary>
	/// Working copy switched by Health events; the public pushHeight keeps the configured value.
	/// </summary>
	private float _pushHeight;
	private DealDamage dealDamage;
	private AudioSource aSource;
	[SerializeField] 
	private GameObject _deactivateOnHit;
	[SerializeField] 
	private AvailablePools _despawnPoolName;
	private Lean.LeanPool _despawnPool;
	[SerializeField] 
	private float _timeoutTime = 5f;
	private Coroutine _timeoutCoroutine;

	[SerializeField] 
	private bool _particleOnHit;
	[SerializeField] 
	private AvailablePools _particlesPoolName;
	[SerializeField] 
	private float _particlesTime = 2f;
	private Lean.LeanPool _particlesPool;

	private Rigidbody _velocityCheckRigidbody;

	private void Awake()
	{
		_pushHeight = pushHeight;
		
		if (_particleOnHit && _particlesPoolName == AvailablePools.None)
		{
			Debug.LogError("Assign Particles Pool Name in " + gameObject);
		}
		
		if (_noDamageOnZeroVelocity)
		{
			// The body checked for speed may be on this object or on its parent.
			_velocityCheckRigidbody = GetComponent<Rigidbody>();
			if (_velocityCheckRigidbody == null)
			{
				_velocityCheckRigidbody = gameObject.transform.parent.GetComponent<Rigidbody>();
			}
		}

		aSource = GetComponent<AudioSource>();
		aSource.playOnAwake = false;
		dealDamage = GetComponent<DealDamage>();
	}
	
	private void OnEnable()
	{
		Health.OnPlayerZeroHealth += OnPlayerZeroHealth;
		Health.OnPlayerDeath += OnPlayerDeath;
	}

	private void OnDisable()
	{
		Health.OnPlayerZeroHealth -= OnPlayerZeroHealth;
		Health.OnPlayerDeath -= OnPlayerDeath;
	}

	private void OnPlayerZeroHealth()
	{
		_pushHeight = 0f;
	}

	private void OnPlayerDeath()
	{
		_pushHeight = pushHeight;
	}

	private void Start()
	{
		if (_particlesPoolName != AvailablePools.None)
		{
			// Pools are looked up by the enum's name, so PoolManager must hold them by Start.
			_particlesPool = PoolManager.Instance.Pools[_particlesPoolName.ToString()];
		}

		if (_despawnPoolName != AvailablePools.None)
		{
			_despawnPool = PoolManager.Instance.Pools[_despawnPoolName.ToString()];
		}
	}

	public void OnCollisionEnter(Collision col)
	{
		if (!collisionEnter)
		{
			return;
		}
		
		if (!isHealPotion)
		{
			dealDamage.Attack(col.gameObject, damage, _pushHeight, pushForce);
		}
		else
		{
			HealPotionsController hpc = GameObject.Find("Player").GetComponent<HealPotionsController>();
			if (hpc != null)
			{
				hpc.GetHealPotion();
			}
		}

		if (hitSound)
		{
			aSource.clip = hitSound;
			aSource.Play();
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		if (!triggerEnter)
		{
			return;
		}
		
		// Slower than 3 units/s (squared 9) turns off both this and DealDamage, and the enabled
		// check below then ignores later triggers.
		if (_noDamageOnZeroVelocity && enabled)
		{
			if (_velocityCheckRigidbody.velocity.sqrMagnitude < 9)
			{
				dealDamage.enabled = false;
				enabled = false;
				return;
			}
		}
		
		// Unity sends trigger messages to disabled components too, so this check is what enforces
		// DisableDelay and the speed cutoff.
		if (enabled)
		{
			if (!isHealPotion)
			{
				dealDamage.Attack(other.gameObject, damage, _pushHeight, pushForce);
			}
			else
			{
				HealPotionsController hpc = GameObject.Find("Player").GetComponent<HealPotionsController>();
				if (hpc != null)
				{
					hpc.GetHealPotion();
				}
			}

			if (hitSound)
			{
				aSource.clip = hitSound;
				aSource.Play();
			}

			if (_deactivateOnHit != null || _despawnPool != null)
			{
				Destroy();
			}

			// A coroutine cannot start on an inactive object, which Destroy may have just caused.
			if (gameObject.activeInHierarchy)
			{
				StartCoroutine(DisableDelay());
			}
		}
	}

	/// <summary>
	/// Half-second cooldown so one contact doesn't hit on several frames.
	/// </summary>
	private IEnumerator DisableDelay()
	{
		enabled = false;
		yield return new WaitForSeconds(0.5f); 
		enabled = true;
	}

	/// <summary>
	/// Removes the hazard after _timeoutTime unless a hit removes it first.
	/// </summary>
	public void StartTimeout()
	{
		_timeoutCoroutine = StartCoroutine(Timeout());
	}

	private IEnumerator Timeout()
	{
		yield return new WaitForSeconds(_timeoutTime);
		Destroy();
	}

	/// <summary>
	/// Deactivate-only when just a target is set, despawn self when just a pool is set, despawn the
	/// target into the pool when both are set.
	/// </summary>
	private void Destroy()
	{
		// Stops a pending timeout so a hit hazard is not removed a second time.
		if (_timeoutCoroutine != null)
		{
			StopCoroutine(_timeoutCoroutine);
		}

		if (_particlesPool != null)
		{
			GameObject particle = _particlesPool.FastSpawn(transform.position, Quaternion.identity);
			_particlesPool.FastDespawn(particle, _particlesTime);
		}

		if (_deactivateOnHit != null && _despawnPool == null)
		{
			_deactivateOnHit.SetActive(false);
		}
		else if (_deactivateOnHit == null && _despawnPool != null)
		{
			_despawnPool.FastDespawn(gameObject);
		}
		else if (_deactivateOnHit != null && _despawnPool != null)
		{
			_despawnPool.FastDespawn(_deactivateOnHit);
		}
	}
}
