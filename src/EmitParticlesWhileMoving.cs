/*
 * Subscribes to the MoveToPoints start and finish events while enabled and unsubscribes on
 * disable. Both handlers have empty bodies.
 */
using UnityEngine;

public class EmitParticlesWhileMoving : MonoBehaviour
{
    [SerializeField] private EllipsoidParticleEmitter _ellipsoidParticleEmitter;
    private MoveToPoints _moveToPoints;

    private void Awake()
    {
        // The component is fetched in Awake because OnEnable, which runs right after, subscribes
        // through it. Without a MoveToPoints on this object, that subscription fails.
        _moveToPoints = GetComponent<MoveToPoints>();
    }

    private void OnEnable()
    {
        _moveToPoints.OnStart += OnStart;
        _moveToPoints.OnFinish += OnFinish;
    }

    private void OnDisable()
    {
        _moveToPoints.OnStart -= OnStart;
        _moveToPoints.OnFinish -= OnFinish;
    }

    private void OnStart()
    {
    }

    private void OnFinish()
    {
    }
}
