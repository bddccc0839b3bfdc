/*
 * On every spawn, schedules the instance to go back to its pool after _timeoutTime seconds, using
 * the pool's delayed FastDespawn. The pool is looked up once, in Awake, by the enum value's name.
 */
using Lean;
using UnityEngine;

public class LeanPooledTimeoutDespawn : MonoBehaviour
{
	[SerializeField] private AvailablePools _poolName;
	private LeanPool _pool;

	[SerializeField] private float _timeoutTime;

	private void Awake()
	{
		_pool = Singleton<PoolManager>.Instance.Pools[_poolName.ToString()];
	}

	private void OnSpawn()
	{
		_pool.FastDespawn(gameObject, _timeoutTime);
	}
}
