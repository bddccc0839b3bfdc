/*
 * Turns any trigger contact on the weapon into an attack: it raises the static OnEnemyHit event,
 * then has the sibling DealDamage attack the touched object with CharacterMelee's damage and
 * current punch push values.
 */
using UnityEngine;

public class MeleeWeapon : MonoBehaviour
{
    private DealDamage _dealDamage;

    public delegate void MeleeWeaponAction();
    public static event MeleeWeaponAction OnEnemyHit;

    private void Awake()
    {
        _dealDamage = GetComponent<DealDamage>();
    }

    /// <summary>
    /// Runs for every collider entering the trigger; no filtering by target happens here.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (OnEnemyHit != null)
        {
            OnEnemyHit();
        }

        _dealDamage.Attack(other.gameObject, Singleton<CharacterMelee>.Instance.Damage, Singleton<CharacterMelee>.Instance.CurrentPlayerMeleePunch.PushHeight, Singleton<CharacterMelee>.Instance.CurrentPlayerMeleePunch.PushForce, false);
    }

}
