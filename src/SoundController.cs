/*
 * Plays character voice clips through one AudioSource. It picks the M_ set when
 * PlayerMeshManager's selected mesh index is 1, 3 or 5, and the W_ set otherwise. The choice is
 * made on every call, so changing the mesh changes the voice at once. Most sounds are a random
 * clip from their array, while jumps step through the jump clips in order.
 */
using UnityEngine;

public class SoundController : Singleton<SoundController>
{
    [SerializeField] private AudioSource audioSource;

    [Header("Mens")]
    public AudioClip[] M_MeleeAttack;
    public AudioClip[] M_RangeAttack;
    public AudioClip[] M_Kill;
    public AudioClip[] M_Jump;
    public AudioClip[] M_Hurt;
    public AudioClip[] M_Laught;
    public AudioClip[] M_Death;

    [Header("Womens")]
    public AudioClip[] W_MeleeAttack;
    public AudioClip[] W_RangeAttack;
    public AudioClip[] W_Kill;
    public AudioClip[] W_Jump;
    public AudioClip[] W_Hurt;
    public AudioClip[] W_Laught;
    public AudioClip[] W_Death;

    /// <summary>
    /// Index of the next jump clip, shared by the M_Jump and W_Jump sets.
    /// </summary>
    private int jumpNumber = 0;

    private bool CheckMen()
    {
        int index = PlayerMeshManager.Instance._selectedPlayerMeshIndex;
        return (index == 1 || index == 3 || index == 5);
    }

    private AudioClip Rand(AudioClip[] clips)
    {
        // Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
        // Length - 1.
        return clips[Random.Range(0, clips.Length)];
    }

    private void Play(AudioClip[] clips)
    {
        // Empty arrays play nothing, because Rand would index past the end on them.
        if (clips.Length == 0) { return; }

        audioSource.PlayOneShot(Rand(clips));
    }

    public void PlayMeleeAttack()
    {
        if (CheckMen())
        {
            Play(M_MeleeAttack);
        }
        else
        {
            Play(W_MeleeAttack);
        }
    }

    public void PlayRangeAttack()
    {
        if (CheckMen())
        {
            Play(M_RangeAttack);
        }
        else
        {
            Play(W_RangeAttack);
        }
    }

    public void PlayKill()
    {
        if (CheckMen())
        {
            Play(M_Kill);
        }
        else
        {
            Play(W_Kill);
        }
    }

    public void PlayJump() 
    {
        if (CheckMen())
        {
            if (M_Jump.Length > 0)
            {
                // jumpNumber is shared by both sets, so it is first wrapped into this set's range
                // for a hero changed to one with fewer jump clips.
                jumpNumber %= M_Jump.Length;
                audioSource.PlayOneShot(M_Jump[jumpNumber]);
                // With three clips the order is 0, 1, 2, 0, and so on, because reaching Length
                // wraps the counter back to 0.
                jumpNumber += 1;
                if (jumpNumber == M_Jump.Length)
                {
                    jumpNumber = 0;
                }
            }
        }
        else
        {
            if (W_Jump.Length > 0)
            {
                jumpNumber %= W_Jump.Length;
                audioSource.PlayOneShot(W_Jump[jumpNumber]);
                jumpNumber += 1;
                if (jumpNumber == W_Jump.Length)
                {
                    jumpNumber = 0;
                }
            }
        }
    }

    public void PlayHurt()
    {
        if (CheckMen())
        {
            Play(M_Hurt);
        }
        else
        {
            Play(W_Hurt);
        }
    }

    public void PlayLaught()
    {
        if (CheckMen())
        {
            Play(M_Laught);
        }
        else
        {
            Play(W_Laught);
        }
    }

    public void PlayDeath()
    {
        if (CheckMen()) 
        {
            Play(M_Death);
        }
        else
        {
            Play(W_Death);
        }
    }
}
