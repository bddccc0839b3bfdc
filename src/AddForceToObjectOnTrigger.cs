/*
 * Holds a rigidbody kinematic until something enters this trigger, then releases it with a single
 * impulse, starts the Hazard timeout on it or its children, deactivates this object and raises
 * OnStart with the configured audio clip.
 */
using System;
using UnityEngine;

public class AddForceToObjectOnTrigger : MonoBehaviour
{
    private enum Direction { Left = -1, Right = 1 }
    
    [SerializeField]
    private AudioClip _audioClip;
    
    [SerializeField]
    private Rigidbody _rigidbody;
    
    private AudioSource _audioSource;
    
    [SerializeField]
    private Vector3 _force = new Vector3(50f, 0, 0);
    [SerializeField]
    private Direction _forceDirection = Direction.Left;
    
    public static event Action<AudioClipArgs> OnStart;
    
    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        if (_rigidbody.isKinematic == false) _rigidbody.isKinematic = true;
        // The direction's enum value of -1 or 1 flips only x, so the defaults give (-50, 0, 0).
        _force = new Vector3(_force.x * (int)_forceDirection, _force.y, _force.z);
    }

    private void OnTriggerEnter()
    {
        _rigidbody.isKinematic = false;
        _rigidbody.AddForce(_force, ForceMode.Impulse);
        _rigidbody.GetComponentInChildren<Hazard>().StartTimeout();
        gameObject.SetActive(false);
        OnStart?.Invoke(new AudioClipArgs(_audioClip));
    }
}
