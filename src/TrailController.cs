/*
 * Drives an XWeaponTrail from player events. A melee attack turns the trail on, and fades it out
 * over 0.8 if the player is not grounded. The end of an attack fades it out over 0.3. A jump turns
 * it off. Awake initializes the trail. The first attack also hides the trail's mesh object for 0.2
 * seconds.
 */
using Xft;
using UnityEngine;
using System.Collections;

public class TrailController : MonoBehaviour
{
    [SerializeField]
    private XWeaponTrail _xWeaponTrail;

    private bool _positionInited;

    #region life_cycle

    private void OnEnable() {
        CharacterMelee.OnPlayerMeleeAttack += OnPlayerMeleeAttack;
        CharacterMelee.OnPlayerMeleeAttackEnd += OnPlayerMeleeAttackEnd;
        PlayerMove.OnPlayerJump += OnPlayerJump;
    }

    private void OnDisable() {
        CharacterMelee.OnPlayerMeleeAttack -= OnPlayerMeleeAttack;
        CharacterMelee.OnPlayerMeleeAttackEnd -= OnPlayerMeleeAttackEnd;
        PlayerMove.OnPlayerJump -= OnPlayerJump;
    }

    private void Awake() {
        if ( _xWeaponTrail == null ) {
            Debug.LogError( "assign xweapontrail in " + gameObject );
        }

        _xWeaponTrail.Init();
    }

    #endregion

    private void OnPlayerJump() {
        _xWeaponTrail.Deactivate();
    }

    private void OnPlayerMeleeAttack( int attackIndex ) {
        _xWeaponTrail.Activate();
        if ( !Singleton < CharacterBehaviorState >.Instance.Grounded ) {
            _xWeaponTrail.StopSmoothly( 0.8f );
        }

        // The flag is set when the coroutine starts, so the mesh is hidden only on the first
        // attack, even if attacks overlap.
        if ( !_positionInited ) {
            StartCoroutine( InitPosition() );
        }
    }

    private void OnPlayerMeleeAttackEnd() {
        _xWeaponTrail.StopSmoothly( 0.3f );
    }

    private IEnumerator InitPosition() {
        _positionInited = true;
        _xWeaponTrail.MeshObj.SetActive( false );
        yield return new WaitForSeconds( 0.2f );
        _xWeaponTrail.MeshObj.SetActive( true );
    }
}
