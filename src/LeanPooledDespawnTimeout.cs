/*
 * Returns this object to the selected pool _timeoutTime seconds after it first starts or is
 * spawned again, with a default of 5. At most one timer runs at a time, tracked by
 * _timeoutCoroutine. The handle is cleared when the timer ends or the object is disabled.
 */
using System.Collections;
using Lean;
using UnityEngine;

public class LeanPooledDespawnTimeout : MonoBehaviour
{
	[SerializeField] private AvailablePools _despawnPoolName;
	private LeanPool _despawnPool;
	private Coroutine _timeoutCoroutine;

	[SerializeField] private float _timeoutTime = 5f;

	private void Start()
	{
		if (_despawnPoolName != AvailablePools.None)
		{
			_despawnPool = Singleton<PoolManager>.Instance.Pools[_despawnPoolName.ToString()];
		}
		StartTimeout();
	}

	private void OnSpawn()
	{
		StartTimeout();
	}

	// Deactivation (a despawn by other code) stops the timer, so its handle goes too.
	private void OnDisable()
	{
		_timeoutCoroutine = null;
	}

	private void StartTimeout()
	{
		// A pending timer is not duplicated, for example when both Start and OnSpawn run on first
		// use.
		if (_timeoutCoroutine == null)
		{
			_timeoutCoroutine = StartCoroutine(Timeout());
		}
	}

	private IEnumerator Timeout()
	{
		yield return new WaitForSeconds(_timeoutTime);
		if (_despawnPool != null)
		{
			_despawnPool.FastDespawn(gameObject);
		}
		_timeoutCoroutine = null;
	}
}
