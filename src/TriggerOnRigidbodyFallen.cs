/*
 * Raises the static OnRigidbodyFallen event once, on the first collision or trigger entry.
 */
using UnityEngine;

public class TriggerOnRigidbodyFallen : MonoBehaviour
{
    public delegate void RigidbodyFallenAction();
    public static event RigidbodyFallenAction OnRigidbodyFallen;

    /// <summary>
    /// This is never reset, so later contacts are ignored.
    /// </summary>
    private bool _triggered;

    private void OnCollisionEnter() {
        Trigger();
    }

    private void OnTriggerEnter() {
        Trigger();
    }

    private void Trigger() {
        if ( !_triggered ) {
            _triggered = true;
            if ( OnRigidbodyFallen != null ) {
                OnRigidbodyFallen.Invoke();
            }
        }
    }
}
