/*
 * Plays a randomly picked clip from the serialized array on this object's AudioSource whenever
 * DealDamage.OnPlayerTakeDamage fires while the component is enabled.
 */
using System;
using UnityEngine;

public class GenderedPlayerTakeDamageSound : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _takeDamageAudioClips;
    
    private AudioSource _audioSource;
    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        DealDamage.OnPlayerTakeDamage += OnPlayerTakeDamage;
    }
    
    private void OnDisable()
    {
        DealDamage.OnPlayerTakeDamage -= OnPlayerTakeDamage;
    }

    private void OnPlayerTakeDamage(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        // The integer Random.Range excludes its upper bound, so with three clips the index is 0, 1
        // or 2.
        _audioSource.clip = _takeDamageAudioClips[UnityEngine.Random.Range(0, _takeDamageAudioClips.Length)];
        _audioSource.Play();
    }
}
