using UnityEngine;

/// <summary>
/// A grip point on a rope. When the player enters its trigger, OnGripEnter hands this object to
/// CharacterGripping, which decides whether to take hold.
/// </summary>
public class Grip : MonoBehaviour
{
    public delegate void GripAction(object sender, GripActionArgs e);

    public static event GripAction OnGripEnter;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && OnGripEnter != null)
        {
            OnGripEnter(this, new GripActionArgs(gameObject));
        }
    }
}
