/*
 * Breaks a platform once something has stood on it for a set total time. The platform stops
 * colliding with the player, its two parts swing apart, particles spawn, and the object is
 * disabled. Collision callbacks start and stop the Standing coroutine, which adds frame time to
 * _standingTime. OnPlatformCracked carries the crack clip for a listener to play.
 */
using System;
using System.Collections;
using Lean;
using UnityEngine;

public class CrackedPlatform : MonoBehaviour
{
    #region Fields

    [SerializeField] private AudioClip _crackAudioClip;
    [SerializeField] private Transform[] _parts;
    private Collider _collider;
    /// <summary>
    /// Index-matched to _parts: part 0 turns from identity to z +70 and part 1 to z -70, so _parts
    /// can hold at most two entries.
    /// </summary>
    private readonly Quaternion[] _fromQuaternions = new[]{Quaternion.identity, Quaternion.identity};
    private readonly Quaternion[] _toQuaternions = new[] {Quaternion.Euler(0, 0, 70f), Quaternion.Euler(0, 0, -70f)};
    [SerializeField] private float _standingTimeMax;
    /// <summary>
    /// Nothing resets this, so contact time adds up across separate landings: with a 1 s maximum,
    /// two 0.5 s stays are enough to crack the platform.
    /// </summary>
    private float _standingTime;
    private Coroutine _standingCoroutine;
    [SerializeField] private AvailablePools[] _particlesPoolsName;
    private LeanPool[] _particlesPools;
    public static event Action<AudioClipArgs> OnPlatformCracked;

    #endregion
    
    #region MonoBehaviour handling

    private void Awake()
    {
        _collider = GetComponent<Collider>();
    }

    private void Start()
    {
        _particlesPools = new LeanPool[_particlesPoolsName.Length];
        for (int i = 0; i < _particlesPoolsName.Length; i++)
        {
            if (_particlesPoolsName[i] != AvailablePools.None)
                _particlesPools[i] = Singleton<PoolManager>.Instance.Pools[_particlesPoolsName[i].ToString()];
        }
    }

    private void OnCollisionEnter()
    {
        // Stopping the running coroutine first keeps only one Standing coroutine alive through
        // repeated contacts.
        if (_standingCoroutine != null)
            StopCoroutine(_standingCoroutine);
        _standingCoroutine = StartCoroutine(Standing());
    }

    private void OnCollisionExit()
    {
        StopCoroutine(_standingCoroutine);
    }

    #endregion

    #region Private methods

    private IEnumerator Standing()
    {
        while (_standingTime < _standingTimeMax)
        {
            _standingTime += Time.deltaTime;
            yield return null;
        }

        // Only the player's collider is ignored, so the player drops through while other bodies
        // still collide until the object is disabled.
        Physics.IgnoreCollision(_collider, Singleton<PlayerMove>.Instance.Collider);
        StartCoroutine(Cracking());
        OnPlatformCracked?.Invoke(new AudioClipArgs(_crackAudioClip));
    }

    private IEnumerator Cracking()
    {
        yield return StartCoroutine(LoweringParts());
        
        // Entries set to None stay null here and spawn nothing.
        foreach (var particlesPool in _particlesPools)
        {
            if (particlesPool == null)
                continue;
            GameObject particles = particlesPool.FastSpawn(transform.position, Quaternion.identity);
            particlesPool.FastDespawn(particles, 1f);
        }

        // This runs after the 0.2 s part rotation and the particle spawns.
        gameObject.SetActive(false);
    }

    private IEnumerator LoweringParts()
    {
        var time = 0.2f;

        float originalTime = time;

        while (time > 0f)
        {
            time -= Time.deltaTime;

            for (int i = 0; i < _parts.Length; i++)
            {
                // Both parts start from identity, not from their current rotation, and reach their
                // targets once time crosses 0, because Quaternion.Lerp clamps the blend at 1.
                _parts[i].localRotation = Quaternion.Lerp(_fromQuaternions[i], _toQuaternions[i], 1 - time / originalTime);
            }

            yield return null;
        }
    }
    
    #endregion
}
