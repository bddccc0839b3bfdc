/*
 * Carries one audio clip as an event argument, set only in the constructor.
 */
using UnityEngine;

public struct AudioClipArgs
{
    public AudioClipArgs(AudioClip audioClip) : this()
    {
        AudioClip = audioClip;
    }

    public AudioClip AudioClip { get; private set; }
}
