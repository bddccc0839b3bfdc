/*
 * Holds one boss attack's inspector-set values (damage, animator key, swing and continuous times,
 * wait times, hit trigger, particles and sound) and exposes them read-only through properties.
 */
using System;
using UnityEngine;

// Continuous attack
[Serializable]
public class BossContinuousAttack : IBossExecutable
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private int _damage;

    [SerializeField]
    private string _animatorKey;

    [SerializeField]
    private float _swingTime;

    [SerializeField]
    private float _continuousTime;

    [SerializeField]
    private float[] _afterWaitTimesRandom;

    [SerializeField]
    private TriggerParent _attackTrigger;

    [SerializeField]
    private ParticleSystem _particleSystem;

    [SerializeField]
    private AudioClip _audioClip;

    /// <summary>
    /// This is an auto-property without SerializeField, so Unity does not fill it from the
    /// inspector and it stays null until code assigns it.
    /// </summary>
    public Health PlayerHealth { get; set; }

    public int Damage => _damage;

    public string AnimatorKey => _animatorKey;

    public float SwingTime => _swingTime;

    public float[] AfterWaitTimesRandom => _afterWaitTimesRandom;

    public int Id => _id;

    public float ContinuousTime => _continuousTime;

    public TriggerParent AttackTrigger => _attackTrigger;

    public ParticleSystem ParticleSystem => _particleSystem;

    public AudioClip AudioClip => _audioClip;
}
