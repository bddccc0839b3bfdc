/*
 * Restarts a waiting coroutine on trigger enter or exit, each with its own duration. A duration of
 * exactly zero for an event makes that event return early and leaves any running wait untouched.
 */
using System.Collections;
using UnityEngine;

public class EmitLegacyParticlesOnTrigger : MonoBehaviour
{
    [SerializeField] private EllipsoidParticleEmitter _ellipsoidParticleEmitter;
    [SerializeField] private float _emitTimeOnEnter;
    [SerializeField] private float _emitTimeOnExit;

    private void OnTriggerEnter()
    {
        if (_emitTimeOnEnter == 0)
        {
            return;
        }

        // Stopping all coroutines first means only one wait runs, so an exit with a nonzero time
        // cancels a wait started by an enter.
        StopAllCoroutines();

        StartCoroutine(Emitting(_emitTimeOnEnter));
    }

    private void OnTriggerExit()
    {
        if (_emitTimeOnExit == 0)
        {
            return;
        }

        StopAllCoroutines();

        StartCoroutine(Emitting(_emitTimeOnExit));
    }

    private IEnumerator Emitting(float time)
    {
        yield return new WaitForSeconds(time);
    }
}
