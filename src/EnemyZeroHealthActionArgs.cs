/*
 * Immutable event data carrying the audio clip for an enemy reaching zero health.
 */
using UnityEngine;

public class EnemyZeroHealthActionArgs
{
    public EnemyZeroHealthActionArgs(AudioClip deathAudioClip)
    {
        DeathAudioClip = deathAudioClip;
    }

    public AudioClip DeathAudioClip { get; private set; }
}
