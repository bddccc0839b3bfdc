using UnityEngine;

/// <summary>
/// On the player: a grab press picks up an object tagged "Pickup" that is inside _grabTrigger
/// (when CharacterBehaviorState allows carrying) and holds it at _holdTransform; the next grab
/// press throws it the way the player faces. OnPickup and OnThrow carry the object.
/// </summary>
public class Throwing : MonoBehaviour
{
    public delegate void ThrowingAction(object sender, ThrowingActionArgs e);

    public static event ThrowingAction OnPickup;

    public static event ThrowingAction OnThrow;

    /// <summary>
    /// A grab zone whose TriggerParent checks the "Pickup" tag.
    /// </summary>
    [SerializeField]
    private TriggerParent _grabTrigger;

    [SerializeField]
    private Transform _holdTransform;

    /// <summary>
    /// Velocity given to the thrown object; x points the way the player faces.
    /// </summary>
    [SerializeField]
    private Vector3 _throwVelocity = new Vector3(10f, 5f, 0f);

    private GameObject _carried;

    private Rigidbody _carriedRigidbody;

    private void Update()
    {
        if (!Singleton<PlayerInput>.Instance.GrabButtonDown)
        {
            return;
        }

        if (_carried != null)
        {
            Throw();
        }
        else if (Singleton<CharacterBehaviorState>.Instance.CarryingPickupAllowed && _grabTrigger.colliding &&
                 _grabTrigger.HitObject != null && _grabTrigger.HitObject.CompareTag("Pickup"))
        {
            Pickup(_grabTrigger.HitObject);
        }
    }

    private void Pickup(GameObject pickup)
    {
        _carried = pickup;
        _carriedRigidbody = pickup.GetComponent<Rigidbody>();
        _carriedRigidbody.isKinematic = true;

        pickup.transform.SetParent(_holdTransform, true);
        pickup.transform.localPosition = Vector3.zero;

        Singleton<CharacterBehaviorState>.Instance.CarryingPickup = true;

        if (OnPickup != null)
        {
            OnPickup(this, new ThrowingActionArgs(pickup));
        }
    }

    private void Throw()
    {
        GameObject thrown = _carried;
        _carried = null;

        thrown.transform.SetParent(null, true);

        _carriedRigidbody.isKinematic = false;
        _carriedRigidbody.velocity = new Vector3(_throwVelocity.x * (int)Singleton<PlayerMove>.Instance.PlayerDirection,
            _throwVelocity.y, _throwVelocity.z);

        Singleton<CharacterBehaviorState>.Instance.CarryingPickup = false;

        if (OnThrow != null)
        {
            OnThrow(this, new ThrowingActionArgs(thrown));
        }
    }
}
