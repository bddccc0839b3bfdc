/*
 * Serialized description of one attack variant: its animator trigger key, hashed into AnimationId
 * by EnemyAI at startup, its sound, and the delay before the hit applies.
 */
using UnityEngine;

[System.Serializable]
public class Attack
{
    public int AnimationId { get; set; }

    [SerializeField] private AudioClip _audioClip;

    [SerializeField] private string _animationKey;

    [SerializeField] private float _swingAttackTime;

    public string AnimationKey
    {
        get { return _animationKey; }
    }
    
    public AudioClip Clip 
    {
        get { return _audioClip; }
        set { _audioClip = value; }
    }
    
    public float SwingAttackTime
    {
        get { return _swingAttackTime; }
    }
}
