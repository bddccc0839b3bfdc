using System;
using Lean;
using UnityEngine;

/// <summary>
/// The player's thrown weapon, spawned from CharacterRanged's pool. It flies the way the player
/// faced when it was spawned; the first object on CharacterRanged.DealDamageLayerMask it touches
/// takes CharacterRanged.Damage through the player's DealDamage, OnRangedEnemyHit is raised and the
/// weapon goes back to its pool.
/// </summary>
public class RangedAxe : MonoBehaviour
{
    public static event Action OnRangedEnemyHit;

    [SerializeField]
    private float _speed = 15f;

    private Vector3 _direction;

    private void OnSpawn()
    {
        _direction = Vector3.right * (int)Singleton<PlayerMove>.Instance.PlayerDirection;
    }

    private void Update()
    {
        transform.position = transform.position + _direction * _speed * Time.deltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        CharacterRanged characterRanged = Singleton<CharacterRanged>.Instance;

        if ((1 << other.gameObject.layer & characterRanged.DealDamageLayerMask) == 0)
        {
            return;
        }

        characterRanged.DealDamage.Attack(other.gameObject, characterRanged.Damage, characterRanged.PushHeight,
            characterRanged.PushForce);

        if (OnRangedEnemyHit != null)
        {
            OnRangedEnemyHit();
        }

        LeanPool.Despawn(gameObject);
    }
}
