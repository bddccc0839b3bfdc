/*
 * Deactivates its GameObject after collisions have lasted long enough in total. Each collision
 * start restarts a coroutine that adds frame time to _standingTime, and a collision exit stops it.
 * Nothing resets _standingTime, so separate contacts add up: with a maximum of 3, two 2-second
 * contacts end 1 second into the second one. At the limit it can spawn pooled particles, then
 * raises the static event and deactivates the object.
 */
using System;
using System.Collections;
using Lean;
using UnityEngine;

public class DestroyOnStanding : MonoBehaviour
{
    [SerializeField] private float _standingTimeMax;
    [SerializeField] private AvailablePools _particlesPoolName;
    [SerializeField] private float _particlesTime = 2;

    private LeanPool _particlesPool;

    private float _standingTime;
    private Coroutine _standingCoroutine;

    public static event Action DestroyedOnStanding;

    private void Start()
    {
        // None means no particles; any other value is looked up in the pool dictionary by its enum
        // name.
        if (_particlesPoolName != AvailablePools.None)
        {
            _particlesPool = Singleton<PoolManager>.Instance.Pools[_particlesPoolName.ToString()];
        }
    }

    private void OnCollisionEnter()
    {
        // Stopping the previous run keeps only one Standing coroutine counting at a time.
        if (_standingCoroutine != null)
        {
            StopCoroutine(_standingCoroutine);
        }
        _standingCoroutine = StartCoroutine(Standing());
    }

    private void OnCollisionExit()
    {
        StopCoroutine(_standingCoroutine);
    }

    private IEnumerator Standing()
    {
        while (_standingTime < _standingTimeMax)
        {
            _standingTime += Time.deltaTime;
            yield return null;
        }

        if (_particlesPool != null)
        {
            var particles = _particlesPool.FastSpawn(transform.position, Quaternion.identity);

            // The spawned particles are handed back to the pool after _particlesTime seconds.
            _particlesPool.FastDespawn(particles, _particlesTime);
        }

        DestroyedOnStanding?.Invoke();
        gameObject.SetActive(false);
    }
}
