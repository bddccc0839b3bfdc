/*
 * Holds the inspector-set values of a boss run action: animator key, acceleration modifier,
 * MoveToPoints path, destination, wait times, timed run length and push force. Properties expose
 * them read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class BossRun : IBossExecutable
{
    [SerializeField]
    private int _id;

    [SerializeField]
    private string _animatorKey;

    [SerializeField]
    private float _accelerationModifier;

    [SerializeField]
    private MoveToPoints _moveToPoints;

    [SerializeField]
    private Transform _destinationTarget;

    [SerializeField]
    private float[] _afterWaitTimesRandom;

    [SerializeField]
    private float _timedRunTime;

    [SerializeField]
    private float _pushForce;

    public string AnimatorKey => _animatorKey;

    public float AccelerationModifier => _accelerationModifier;
    
    /// <summary>
    /// This is the only member with a setter, so the run's destination can be swapped at runtime as
    /// well as set in the inspector.
    /// </summary>
    public Transform DestinationTarget
    {
        get { return _destinationTarget; }
        set { _destinationTarget = value; }
    }

    public float SwingTime { get; private set; }

    public float[] AfterWaitTimesRandom => _afterWaitTimesRandom;

    public int Id => _id;

    public float TimedRunTime => _timedRunTime;
    
    public float PushForce => _pushForce;
}
