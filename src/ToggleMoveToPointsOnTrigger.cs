/*
 * Counts the colliders inside this trigger. When the first one enters, every MoveToPoints is reset
 * to waypoint 0 and enabled, the material changes to entry 1, and the sound plays. When the count
 * falls to zero, they get waypoint 1 and material entry 0. It records the instance ID of the most
 * recent Pickup-tagged collider to enter. If that object is then picked up, this is handled as an
 * exit.
 */
using UnityEngine;

public class ToggleMoveToPointsOnTrigger : MonoBehaviour
{
    [SerializeField]
    private MoveToPoints[] _moveToPoints;
    [SerializeField]
    private Material[] _toggleMaterials;

    private AudioSource _audioSource;
    private int _stayingCount;
    /// <summary>
    /// Zero means that no Pickup-tagged collider is recorded.
    /// </summary>
    private int _pickupStayingID;
    private MeshRenderer _meshRenderer;

    private void Awake() {
        _meshRenderer = GetComponent < MeshRenderer >();
        _audioSource = GetComponent < AudioSource >();
    }

    private void OnEnable() {
        Throwing.OnPickup += OnPickup;
    }

    private void OnDisable() {
        Throwing.OnPickup -= OnPickup;
    }

    private void OnTriggerEnter( Collider other ) {
        _stayingCount++;

        if ( other.CompareTag( "Pickup" ) ) {
            _pickupStayingID = other.gameObject.GetInstanceID();
        }

        // Only the change from empty to occupied acts. For example, when two objects enter, the
        // count goes to 1 (acts) and then to 2 (nothing happens).
        if ( _stayingCount == 1 ) {
            if ( _audioSource != null ) {
                _audioSource.Play();
            }

            for ( int i = 0; i < _moveToPoints.Length; i++ ) {
                _moveToPoints[i].currentWp = 0;
                _moveToPoints[i].enabled = true;
                if ( _toggleMaterials.Length > 0 && _meshRenderer != null ) {
                    // Needs at least two materials when the array is not empty.
                    _meshRenderer.material = _toggleMaterials[1];
                }
            }
        }
    }

    private void OnTriggerExit( Collider other ) {
        _stayingCount--;

        if ( other.CompareTag( "Pickup" ) ) {
            _pickupStayingID = 0;
        }

        // With <= instead of ==, the release also fires if the count drops below zero.
        if ( _stayingCount <= 0 ) {
            if ( _audioSource != null ) {
                _audioSource.Play();
            }

            for ( int i = 0; i < _moveToPoints.Length; i++ ) {
                _moveToPoints[i].currentWp = 1;
                _moveToPoints[i].enabled = true;
                if ( _toggleMaterials.Length > 0 && _meshRenderer != null ) {
                    _meshRenderer.material = _toggleMaterials[0];
                }
            }
        }
    }

    private void OnPickup( object sender, ThrowingActionArgs e ) {
        if ( e.GameObject.GetInstanceID() == _pickupStayingID ) {
            // Reusing the exit path lowers the count and clears the recorded ID.
            OnTriggerExit( e.GameObject.GetComponent < Collider >() );
        }
    }
}
