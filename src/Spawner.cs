/*
 * Spawns pooled objects on a timer while something is inside this object's trigger. Each cycle
 * waits _spawnWaitTime, then raises OnSpawnStart and plays the optional audio. It waits _spawnTime
 * more, spawns at this position, and raises OnSpawnEnd. Leaving the trigger stops the cycle. The
 * pool is looked up in Start.
 */
using System;
using System.Collections;
using UnityEngine;
using Lean;

public class Spawner : MonoBehaviour
{
    public event Action OnSpawnStart;
    public event Action OnSpawnEnd;

    public float SpawnAfterWaitTime => _spawnAfterWaitTime;

    [SerializeField]
    private AvailablePools _poolName;

    private LeanPool _pool;

    [SerializeField]
    private float _spawnWaitTime;

    [SerializeField]
    private float _spawnTime;

    [SerializeField]
    private float _spawnAfterWaitTime;

    private Coroutine _spawningCoroutine = default;
    private AudioSource _audioSource;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        // The enum value's name is used as the pool key, so names must match the PoolManager's
        // keys.
        if (_poolName != AvailablePools.None)
            _pool = Singleton<PoolManager>.Instance.Pools[_poolName.ToString()];
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only one loop runs at a time, so a second entry does not restart the timers.
        if (_spawningCoroutine != null)
            return;
        
        _spawningCoroutine = StartCoroutine(Spawning());
    }

    private void OnTriggerExit(Collider other)
    {
        if (_spawningCoroutine != null)
        {
            StopCoroutine(_spawningCoroutine);
            // Clearing the handle lets the next entry start a fresh loop with the full wait.
            _spawningCoroutine = null; 
        }
    }

    private IEnumerator Spawning()
    {
        // Both waits are created once and reused on every pass.
        var spawnWaitTime = new WaitForSeconds(_spawnWaitTime);
        var spawnTime = new WaitForSeconds(_spawnTime);

        while (true)
        {
            yield return spawnWaitTime;

            if (OnSpawnStart != null)
                OnSpawnStart();

            if (_audioSource != null)
                _audioSource.Play();

            // With a wait of 1 and a spawn time of 0.5, spawns occur at 1.5s, 3s, 4.5s after
            // entry.
            yield return spawnTime;
            _pool.FastSpawn(transform.position, Quaternion.identity, null);

            if (OnSpawnEnd != null)
                OnSpawnEnd();
        }
    }
}
