/*
 * When something enters its trigger and the ranged character's count is below MaxCount, adds
 * _addCount to that count, raises OnThrowingAdded, plays pooled particles and returns this object
 * to its pool. Both pools are looked up by their enum name in Start.
 */
using System;
using UnityEngine;
using Lean;

public class AddThrowingCount : MonoBehaviour
{
	[SerializeField] private AvailablePools _despawnPoolName;
	private LeanPool _despawnPool;
	[SerializeField] private AvailablePools _particlesPoolName;
	private LeanPool _particlesPool;
	[SerializeField] private int _addCount = 3;
	[SerializeField] private float _particlesTime = 1.0f;

	public static event Action OnThrowingAdded;

	private void Start()
	{
		if (_despawnPoolName != AvailablePools.None)
			_despawnPool = PoolManager.Instance.Pools[_despawnPoolName.ToString()];

		if (_particlesPoolName != AvailablePools.None)
			_particlesPool = PoolManager.Instance.Pools[_particlesPoolName.ToString()];
	}

	private void OnTriggerEnter()
	{
		// The check runs before the add, so a count of 8 of 10 with _addCount 3 ends at 11.
		if (CharacterRanged.Instance.Count >= CharacterRanged.Instance.MaxCount)
			return;

		if (OnThrowingAdded != null)
			OnThrowingAdded.Invoke();

		CharacterRanged.Instance.Count += _addCount;
		SpawnParticles();
		_despawnPool.FastDespawn(gameObject);
	}

	private void SpawnParticles()
	{
		var particles = _particlesPool.FastSpawn(transform.position);
		// The particles go back to their pool after _particlesTime seconds.
		_particlesPool.FastDespawn(particles, _particlesTime);
	}
}
