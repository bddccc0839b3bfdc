using UnityEngine;

/// <summary>
/// The grab zone in front of the player. Chest is the chest, bonus chest or rune obelisk inside it,
/// which ChestOpener opens on a grab press; it is cleared when that object leaves.
/// </summary>
public class GrabBox : MonoBehaviour
{
    public GameObject Chest { get; private set; }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Chest>() != null || other.GetComponent<BonusChestController>() != null ||
            other.GetComponent<RuneObelisk>() != null)
        {
            Chest = other.gameObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == Chest)
        {
            Chest = null;
        }
    }
}
