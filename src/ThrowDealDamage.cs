/*
 * Deals damage only during the first second after this object is thrown, and only on one hit. A
 * throw event is acted on only when it names this object. The first collision in that window with
 * an object that is on a layer in _damageableLayerMask and has a Health component applies _damage
 * as impact damage. It then raises the static OnEnemyPickupHit event and disarms.
 */
using System;
using System.Collections;
using UnityEngine;

public class ThrowDealDamage : MonoBehaviour
{
    public static event Action OnEnemyPickupHit;

    [SerializeField]
    private LayerMask _damageableLayerMask;
    [SerializeField]
    private int _damage;
    private bool _enabled;
    /// <summary>
    /// A single WaitForSeconds instance is reused by every throw.
    /// </summary>
    private readonly WaitForSeconds _throwingDelayWaitForSeconds = new WaitForSeconds (1.0f);

    private void OnEnable() {
        Throwing.OnThrow += OnThrow;
    }

    private void OnDisable() {
        Throwing.OnThrow -= OnThrow;
    }

    private void OnThrow( object sender, ThrowingActionArgs throwingActionArgs ) {
        if ( throwingActionArgs.GameObject == gameObject ) {
            // Stopping the earlier window makes a new throw start a full second again.
            StopAllCoroutines();
            StartCoroutine( ThrowingToggle() );
        }
    }

    private IEnumerator ThrowingToggle() {
        _enabled = true;
        yield return _throwingDelayWaitForSeconds;
        _enabled = false;
    }

    private void OnCollisionEnter( Collision collision ) {
        if ( !_enabled ) {
            return;
        }

        // This tests the collider's layer bit against the mask. For example, layer 8 gives bit
        // 256.
        if ( ( 1 << collision.gameObject.layer & _damageableLayerMask ) != 0 ) {
            Health h = collision.gameObject.GetComponent < Health >();
            if ( h != null ) {
                h.TakeImpactDamage( _damage );
                if ( OnEnemyPickupHit != null ) {
                    OnEnemyPickupHit.Invoke();
                }
                _enabled = false;
            }
        }
    }
}
