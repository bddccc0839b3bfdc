using System;
using UnityEngine;

/// <summary>
/// While enabled, moves toward _waypoints[currentWp]. On arrival currentWp advances to the next
/// waypoint (after the last comes 0). With _loop set it keeps going; otherwise it raises OnFinish
/// and disables itself, so each enable is one leg and setting currentWp first picks the
/// destination. OnStart is raised on the first step after each enable, OnMoveToWaypoint whenever a
/// new destination is taken.
/// With EnemyAI and CharacterMotor set (EnemyAI does this), it steers that enemy's motor with the
/// enemy's acceleration instead of moving its own object, and holds still while the enemy swings
/// or waits after an attack. Otherwise it moves its own object at _speed, through its Rigidbody's
/// velocity when it has a non-kinematic one, so riders can read the speed.
/// </summary>
public class MoveToPoints : MonoBehaviour
{
    public event Action OnStart;

    public event Action OnFinish;

    public event Action<int> OnMoveToWaypoint;

    [SerializeField]
    private Transform[] _waypoints;

    [SerializeField]
    private float _speed = 3f;

    [SerializeField]
    private bool _loop;

    public int currentWp;

    private Rigidbody _rigidbody;

    private bool _started;

    private int _announcedWp;

    public EnemyAI EnemyAI { get; set; }

    public CharacterMotor CharacterMotor { get; set; }

    public Transform CurrentWaypoint
    {
        get
        {
            return _waypoints[currentWp];
        }
    }

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    private void OnEnable()
    {
        _started = false;
        _announcedWp = -1;
    }

    private void FixedUpdate()
    {
        if (EnemyAI != null && (EnemyAI.IsStunned || EnemyAI.EnemyBehaviorState.Swinging))
        {
            return;
        }

        if (!_started)
        {
            _started = true;

            if (OnStart != null)
            {
                OnStart();
            }
        }

        if (currentWp != _announcedWp)
        {
            _announcedWp = currentWp;

            if (OnMoveToWaypoint != null)
            {
                OnMoveToWaypoint(currentWp);
            }
        }

        if (!Step(CurrentWaypoint.position))
        {
            return;
        }

        currentWp = (currentWp + 1) % _waypoints.Length;

        if (!_loop)
        {
            enabled = false;

            if (OnFinish != null)
            {
                OnFinish();
            }
        }
    }

    /// <summary>
    /// Moves one fixed step toward target and returns true once it is reached.
    /// </summary>
    private bool Step(Vector3 target)
    {
        if (CharacterMotor != null)
        {
            return CharacterMotor.MoveTo(target, EnemyAI.acceleration, EnemyAI.chaseStopDistance, EnemyAI.ignoreY, false);
        }

        bool useRigidbody = _rigidbody != null && !_rigidbody.isKinematic;
        Vector3 heading = target - transform.position;
        float step = _speed * Time.fixedDeltaTime;

        if (heading.sqrMagnitude <= step * step)
        {
            transform.position = target;

            if (useRigidbody)
            {
                _rigidbody.velocity = Vector3.zero;
            }

            return true;
        }

        if (useRigidbody)
        {
            _rigidbody.velocity = heading.normalized * _speed;
        }
        else
        {
            transform.position = transform.position + heading.normalized * step;
        }

        return false;
    }
}
