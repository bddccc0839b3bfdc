using UnityEngine;

/// <summary>
/// Carries the grip point the player touched for Grip.OnGripEnter.
/// </summary>
public class GripActionArgs
{
    public GripActionArgs(GameObject gameObject)
    {
        GameObject = gameObject;
    }

    public GameObject GameObject { get; private set; }
}
