/*
 * Fires projectiles from _rangedStart. Attack fetches a projectile, overrides its damage only when
 * a non-zero value is given, and initialises it with this object's DealDamage and an optional
 * victim. FirespitPool projectiles are instantiated fresh from bulletPrefab; other projectiles
 * come from the LeanPool looked up in Start.
 */
using SymeRio;
using Lean;
using UnityEngine;

public class RangedAttack : MonoBehaviour, IRangedAttackable
{
    [SerializeField] private GameObject bulletPrefab;
    private LeanPool _pool;
    [SerializeField] private AvailablePools _poolName;

    [SerializeField]
    private Transform _rangedStart;

    private DealDamage _dealDamage;

    private void Awake()
    {
        _dealDamage = GetComponent<DealDamage>();
    }

    private void Start()
    {
        if (_poolName != AvailablePools.None)
        {
            // The enum name must match a child name under PoolManager, otherwise the dictionary
            // indexer throws.
            _pool = PoolManager.Instance.Pools[_poolName.ToString()];
        }
    }

    public void Attack(Transform victim = null, int damage = 0)
    {
        RangedProjectile projectile = GetRangedProjectile();

        if (damage != 0)
        {
            projectile.Damage = damage;
        }

        projectile.Init(_dealDamage, victim);
    }

    public RangedProjectile GetRangedProjectile()
    {
        if (_poolName == AvailablePools.FirespitPool)
        {
            GameObject railBullet = Instantiate(bulletPrefab);
            railBullet.transform.position = _rangedStart.position;
            return railBullet.GetComponent<RangedProjectile>();
        }
        else
        {
            // With _poolName None, Start leaves _pool unset, so this branch needs a pool name
            // other than None.
            GameObject railBullet = _pool.FastSpawn(_rangedStart.position, Quaternion.identity, null);
            return railBullet.GetComponent<RangedProjectile>();
        }
    }

    /// <summary>
    /// Explicit interface property mapped onto MonoBehaviour.enabled.
    /// </summary>
    bool IRangedAttackable.enabled
    {
        get { return this.enabled; }
        set { this.enabled = value; }
    }
}
