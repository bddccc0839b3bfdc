/*
 * Raises one static event whenever any collider enters this trigger. Subscribers decide for
 * themselves whether the event concerns them.
 */
using System;

using UnityEngine;

public class PickupRespawnTrigger : MonoBehaviour
{
    public static event Action OnPickupRespawnTriggerEnter;

    private void OnTriggerEnter()
    {
        if (OnPickupRespawnTriggerEnter != null)
            OnPickupRespawnTriggerEnter();
    }
}
