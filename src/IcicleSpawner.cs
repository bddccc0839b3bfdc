/*
 * While something stays inside this trigger, a coroutine repeatedly raises OnSpawned, spawns an
 * icicle from the selected pool at this object's position and plays the attached AudioSource, then
 * waits _spawnTime seconds. Only the first entry can first hold a child Rigidbody kinematic for
 * _firstFallDelay seconds. Leaving the trigger stops the loop, and entering again restarts it from
 * the top.
 */
using System;
using System.Collections;
using Lean;
using UnityEngine;

public class IcicleSpawner : MonoBehaviour
{
	public event Action OnSpawned;

	[SerializeField] private AvailablePools _iciclePoolName;
	private LeanPool _iciclePool;

	[SerializeField] private float _firstFallDelay;

	[SerializeField] private float _spawnTime;

	private bool _firstFallDelayPassed;
	private Coroutine _spawningCoroutine;

	private Quaternion _icicleRotation;

	private AudioSource _audioSource;

	private void Awake()
	{
		_audioSource = GetComponent<AudioSource>();
	}

	private void Start()
	{
		if (_iciclePoolName != AvailablePools.None)
		{
			// The pool is found by the enum value's name. The prefab's own rotation is then reused
			// for every spawn.
			_iciclePool = Singleton<PoolManager>.Instance.Pools[_iciclePoolName.ToString()];
			_icicleRotation = _iciclePool.Prefab.transform.rotation;
		}
	}

	private void OnTriggerEnter()
	{
		// Stopping the previous coroutine first keeps at most one spawning loop running on this
		// spawner.
		if (_spawningCoroutine != null)
		{
			StopCoroutine(_spawningCoroutine);
		}
		_spawningCoroutine = StartCoroutine(Spawning());
	}

	private void OnTriggerExit()
	{
		StopCoroutine(_spawningCoroutine);
	}

	private IEnumerator Spawning()
	{
		// Setting the flag after the first delay makes later entries go straight to the loop. With
		// no child Rigidbody, or a delay of 0 or less, the loop starts at once.
		if (!_firstFallDelayPassed && _firstFallDelay > 0f)
		{
			var icicleRigidbody = GetComponentInChildren<Rigidbody>();
			if (icicleRigidbody != null)
			{
				icicleRigidbody.isKinematic = true;
				yield return new WaitForSeconds(_firstFallDelay);
				icicleRigidbody.isKinematic = false;
				_firstFallDelayPassed = true;
				yield return new WaitForSeconds(_spawnTime);
			}
		}
		WaitForSeconds delay = new WaitForSeconds(_spawnTime);
		while (true)
		{
			if (OnSpawned != null)
			{
				OnSpawned();
			}
			if (_iciclePool != null)
			{
				_iciclePool.FastSpawn(transform.position, _icicleRotation);
			}
			if (_audioSource != null)
			{
				_audioSource.Play();
			}
			yield return delay;
		}
	}
}
