/*
 * When any collider enters this trigger, every listed rigidbody has isKinematic cleared and is
 * handed to the physics simulation.
 */
using UnityEngine;

public class NonKinematicOnTrigger : MonoBehaviour
{
    [SerializeField]
    private Rigidbody[] _rigidbodies;

    private void OnTriggerEnter()
    {
        foreach (Rigidbody rb in _rigidbodies)
            rb.isKinematic = false;
    }
}
