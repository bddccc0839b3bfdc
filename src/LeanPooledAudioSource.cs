/*
 * Plays the attached AudioSource each time this object is spawned from the pool, and skips
 * playback if none exists.
 */
using UnityEngine;
using Lean.Pool;

public class LeanPooledAudioSource : MonoBehaviour {
    
    AudioSource _audioSource;

    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    void OnSpawn () {
        if(_audioSource != null)
        {
            _audioSource.Play();
        }
	}
}
