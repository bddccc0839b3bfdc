using UnityEngine;

/// <summary>
/// Plays a sound when colliding with the layers in the layer mask.
/// </summary>
public class PickupHitSound : MonoBehaviour
{
    [SerializeField]
    private LayerMask _layerMask;
    private AudioSource _audioSource;

    void Awake()
    {
        // Needs an AudioSource on this GameObject.
        _audioSource = GetComponent<AudioSource>();
    }

    void OnCollisionEnter(Collision collision)
    {
        // Shift binds before mask: layer 8 gives 256, matching only if mask bit 8 is set.
        if ((1 << collision.gameObject.layer & _layerMask) != 0)
        {
            _audioSource.Play();
        }
    }
}
