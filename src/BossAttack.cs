using System;
using UnityEngine;

[Serializable]
public class BossAttack : IBossExecutable
{
    [SerializeField] private int _id;
    [SerializeField] private int _damage;
    [SerializeField] private EnemyAttackMode _enemyAttackMode;
    [SerializeField] private string _animatorKey;
    [SerializeField] private float _swingTime;
    [SerializeField] private float[] _afterWaitTimesRandom;
    [SerializeField] private float _stunTime;
    [SerializeField] private TriggerParent _attackTrigger;
    [SerializeField] private bool _attackNoTarget;
    [SerializeField] private Transform[] _rangedAimRandoms;
    [SerializeField] private float _pushForce;
    [SerializeField] private GameObject _hideGameObject;
    [SerializeField] private AudioClip _audioClip;
    [SerializeField] private AudioClip _audioClipImpact;
    [SerializeField] private Transform _impactTransform;
    [SerializeField] private AvailablePools _meleeAttackImpactParticlesPoolName;

    public int Damage
    {
        get { return _damage; }
    }

    public EnemyAttackMode AttackMode
    {
        get { return _enemyAttackMode; }
    }

    public string AnimatorKey
    {
        get { return _animatorKey; }
    }

    public float SwingTime
    {
        get { return _swingTime; }
    }

    public float[] AfterWaitTimesRandom
    {
        get { return _afterWaitTimesRandom; }
    }

    public float StunTime
    {
        get { return _stunTime; }
    }

    public int Id
    {
        get { return _id; }
    }

    public TriggerParent AttackTrigger
    {
        get { return _attackTrigger; }
    }

    public bool AttackNoTarget
    {
        get { return _attackNoTarget; }
    }

    public Transform[] RangedAimRandoms
    {
        get { return _rangedAimRandoms; }
    }

    public float PushForce
    {
        get { return _pushForce; }
    }

    public GameObject HideGameObject
    {
        get { return _hideGameObject; }
    }

    public AudioClip AudioClip
    {
        get { return _audioClip; }
    }

    public Transform ImpactTransform
    {
        get { return _impactTransform; }
    }

    public AvailablePools MeleeAttackImpactParticlesPoolName
    {
        get { return _meleeAttackImpactParticlesPoolName; }
    }

    public AudioClip AudioClipImpact
    {
        get { return _audioClipImpact; }
    }
}
