/*
 * Carries the GameObject of a throw or pickup event. It is set in the constructor and is read-only
 * after that.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (PlayerMove))]
public class ThrowingActionArgs
{
    public ThrowingActionArgs(GameObject gameObject) {
        GameObject = gameObject;
    }

    public GameObject GameObject {
        get; 
        private set;
    }
}
