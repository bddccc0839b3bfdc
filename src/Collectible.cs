/*
 * Coins hide themselves once collected. Touching the trigger reports the coin to Goal by object
 * name, may play pooled particles, deactivates the object and raises OnCoinCollected. One frame
 * after Start, a PlayerPrefs flag for this level and name marks the coin as already taken, so it
 * is hidden and only OnCoinPreCollected fires.
 */
using System;
using System.Collections;
using Lean;
using UnityEngine;

[RequireComponent(typeof (Collider))]
public class Collectible : MonoBehaviour {
    [SerializeField] private AvailablePools _particlesPoolName;
    private LeanPool _particlesPool;
    [SerializeField] private float _particlesTime = 1;
    
    public static event Action OnCoinCollected;
    public static event Action OnCoinPreCollected;

    private void OnTriggerEnter() {
        Collect();
    }

    private void Start() {
        StartCoroutine(Starting());
        // With None the pool stays null, so Collect skips particles.
        if (_particlesPoolName != AvailablePools.None) {
            _particlesPool = Singleton<PoolManager>.Instance.Pools[_particlesPoolName.ToString()];
        }
    }

    private void Collect() {
        Singleton<Goal>.Instance.GetCoin(gameObject.name);
        if (_particlesPool != null) {
            GameObject particles = _particlesPool.FastSpawn(transform.position, Quaternion.identity, null);
            // The particles are returned to the pool after _particlesTime seconds.
            _particlesPool.FastDespawn(particles, _particlesTime);
        }
        gameObject.SetActive(false);
        if (OnCoinCollected != null) {
            OnCoinCollected();
        }
    }

    /// <summary>
    /// Unlike Collect, this neither notifies Goal nor spawns particles.
    /// </summary>
    private void PreCollect() {
        if (OnCoinPreCollected != null) {
            OnCoinPreCollected();
        }
        gameObject.SetActive(false);
    }

    private IEnumerator Starting() {
        yield return null;
        // For example, level id 3 and object "Coin7" give the key "Coin3Coin7". An unset key reads
        // as 0, which means not taken.
        if (PlayerPrefs.GetInt("Coin" + Singleton<Goal>.Instance.CurrentLevelId + gameObject.name, 0) == 1)
        {
            PreCollect();
        }
    }
}
