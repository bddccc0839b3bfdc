/*
 * Starts the ParticleSystem on pool spawn and stops it on despawn, so reused effects restart; a
 * ParticleSystem component is required.
 */
using UnityEngine;
using Lean.Pool;

public class LeanPooledParticles : MonoBehaviour {

    ParticleSystem _particleSystem;

    void Awake()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    void OnSpawn () {
		_particleSystem.Play();
    }

    void OnDespawn()
    {
        _particleSystem.Stop();
    }
}
