/*
 * Turns off collision between the player and a platform while any collider is inside this trigger,
 * and turns it back on when a collider leaves. Any collider counts, not only the player.
 */
using UnityEngine;

public class OneWayPlatformTrigger : MonoBehaviour
{
    [SerializeField]
    private Collider _platformCollider;

    private void Awake()
    {
        if (_platformCollider == null)
        {
            Debug.LogError("Assign Platform Collider in " + gameObject + ". Auto finding collider in parent.");

            // The fallback uses the collider on the parent object and logs an error so the
            // reference gets assigned in the inspector.
            _platformCollider = transform.parent.GetComponent<Collider>();
        }
    }

    private void OnTriggerEnter()
    {
        Physics.IgnoreCollision(Singleton<PlayerMove>.Instance.Collider, _platformCollider);
    }

    private void OnTriggerExit()
    {
        Physics.IgnoreCollision(Singleton<PlayerMove>.Instance.Collider, _platformCollider, false);
    }
}
