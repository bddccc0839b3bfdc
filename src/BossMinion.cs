/*
 * Gives each boss minion a pooled spawn effect and links its death to the boss. When its own
 * Health reaches zero it raises a static event shared by every minion, and when BossAI raises its
 * zero-health event it sets its own health to zero. The particle pool is looked up in Start, or on
 * demand in OnSpawn if that runs first.
 */
using System;
using Lean;
using UnityEngine;

public class BossMinion : MonoBehaviour
{
    private Health _health;

    [SerializeField]
    private AvailablePools _spawnParticlesPoolName;

    private LeanPool _spawnParticlesPool;

    // Boss minion event with delegate
    public static event Action OnMinionKilled;

    protected virtual void OnSpawn()
    {
        if (_spawnParticlesPool != null)
        {
            SpawnParticles();
        }
        else
        {
            InitPool();

            SpawnParticles();
        }
    }

    private void Awake()
    {
        _health = GetComponent<Health>();
    }

    private void OnEnable()
    {
        _health.OnZeroHealth += OnZeroHealth;

        BossAI.OnZeroHealth += OnBossZeroHealth;
    }

    private void OnDisable()
    {
        _health.OnZeroHealth -= OnZeroHealth;

        BossAI.OnZeroHealth -= OnBossZeroHealth;
    }

    private void OnBossZeroHealth()
    {
        _health.CurrentHealth = 0;
    }

    private void OnZeroHealth()
    {
        if (OnMinionKilled != null)
        {
            OnMinionKilled();
        }
    }

    private void Start()
    {
        InitPool();
    }

    private void SpawnParticles()
    {
        if (_spawnParticlesPool != null)
        {
            GameObject spawnParticlesGO =
                _spawnParticlesPool.FastSpawn(transform.position, Quaternion.identity);
            // The effect goes back to the pool after one second, so the pool reuses it instead of
            // letting it pile up.
            _spawnParticlesPool.FastDespawn(spawnParticlesGO, 1f);
        }
    }

    private void InitPool()
    {
        // With None the pool stays null, so SpawnParticles does nothing.
        if (_spawnParticlesPoolName != AvailablePools.None)
        {
            _spawnParticlesPool = Singleton<PoolManager>.Instance.Pools[_spawnParticlesPoolName.ToString()];
        }
    }
}
