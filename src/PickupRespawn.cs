/*
 * Returns a physics pickup to the position it had at Awake. The static PickupRespawnTrigger event
 * reaches every enabled pickup, and each one checks its own velocity. A pooled hit sound plays
 * once per fall. After a one second wait, pooled particles appear at the respawn point. A tenth of
 * a second after that, the pickup is moved back and stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

public class PickupRespawn : MonoBehaviour
{
    [SerializeField]
    private AvailablePools _particlesPoolName;

    [SerializeField]
    private AvailablePools _hitSoundPoolName;

    private LeanPool _hitSoundPool;

    private LeanPool _particlesPool;

    private const float WaitingRespawnTime = 1f;

    private float _particlesTime = 2f;

    private Vector3 _respawnPosition;

    private Rigidbody _rigidbody;

    private bool _hitSoundPlayed;

    private void Awake()
    {
        _respawnPosition = transform.position;

        _rigidbody = GetComponent<Rigidbody>();
    }

    private void Start()
    {
        // None skips the lookup and leaves the pool null, so later spawns are skipped. Any other
        // name must exist as a key in PoolManager.Pools.
        if (_particlesPoolName != AvailablePools.None)
            _particlesPool = Singleton<PoolManager>.Instance.Pools[_particlesPoolName.ToString()];

        if (_hitSoundPoolName != AvailablePools.None)
            _hitSoundPool = Singleton<PoolManager>.Instance.Pools[_hitSoundPoolName.ToString()];
    }

    private void OnEnable()
    {
        PickupRespawnTrigger.OnPickupRespawnTriggerEnter += OnPickupRespawnTriggerEnter;
    }

    private void OnDisable()
    {
        PickupRespawnTrigger.OnPickupRespawnTriggerEnter -= OnPickupRespawnTriggerEnter;
    }

    private void OnPickupRespawnTriggerEnter()
    {
        if (_rigidbody == null)
            _rigidbody = GetComponent<Rigidbody>();

        // Every enabled pickup gets the same static event, so only one that is moving reacts to
        // it.
        if (_rigidbody.velocity != Vector3.zero)
        {
            // The flag stops repeated trigger events during one fall from replaying the sound.
            // Each such event still starts another respawn coroutine.
            if (!_hitSoundPlayed && _hitSoundPool != null)
            {
                _hitSoundPlayed = true;

                _hitSoundPool.FastSpawn(transform.position, Quaternion.identity);
            }

            StartCoroutine(WaitingRespawn());
        }
    }

    private IEnumerator WaitingRespawn()
    {
        yield return new WaitForSeconds(WaitingRespawnTime);

        if (_particlesPool != null)
        {
            GameObject particles = _particlesPool.FastSpawn(_respawnPosition, Quaternion.identity);

            // The particle instance goes back to the pool after _particlesTime, which is 2
            // seconds.
            _particlesPool.FastDespawn(particles, _particlesTime);
        }

        yield return new WaitForSeconds(.1f);

        transform.position = _respawnPosition;

        _rigidbody.velocity = Vector3.zero;

        // Clearing the flag only after the reset lets the next fall play its sound again.
        _hitSoundPlayed = false;
    }
}
