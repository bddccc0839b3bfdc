using UnityEngine;

/// <summary>
/// Sits on a trigger collider (a sight, attack or recoil zone) and tells its owner whether an
/// object with one of _tagsToCheck is inside, and which one. An empty list accepts any object.
/// HitObject stays set if that object is disabled inside the zone, since no exit is sent then.
/// </summary>
public class TriggerParent : MonoBehaviour
{
    [SerializeField]
    private string[] _tagsToCheck = { "Player" };

    public bool colliding;

    public GameObject HitObject;

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerStay(other);
    }

    private void OnTriggerStay(Collider other)
    {
        if (!HasCheckedTag(other))
        {
            return;
        }

        colliding = true;
        HitObject = other.gameObject;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject != HitObject)
        {
            return;
        }

        colliding = false;
        HitObject = null;
    }

    private bool HasCheckedTag(Collider other)
    {
        if (_tagsToCheck.Length == 0)
        {
            return true;
        }

        foreach (string tagToCheck in _tagsToCheck)
        {
            if (other.CompareTag(tagToCheck))
            {
                return true;
            }
        }

        return false;
    }
}
