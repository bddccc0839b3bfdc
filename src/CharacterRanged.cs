/*
 * Handles the player's limited throwing attacks. The maximum ammo comes from the RangedAmount
 * skill level. It is refilled on enable, in Start, and by the respawn ad or rune respawn events.
 * Each attack spends one throw, plays the throw animation and sound, spawns the equipped throwing
 * weapon from a LeanPool after a short delay, and clears the attacking flag after the attack
 * duration. Damage, push force and the layer mask are exposed as read-only values.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using Lean;

public class CharacterRanged : Singleton<CharacterRanged>
{
    public static event Action OnPlayerRangedAttack;

    #region DealDamage
    /// <summary>
    /// Throwing weapon damage plus the Ranged skill value, set in InitDamage.
    /// </summary>
    public int Damage { get; private set; }
    public DealDamage DealDamage { get; private set; }
    [SerializeField]
    private LayerMask _dealDamageLayerMask;

    [SerializeField]
    private float _pushForce = 10.0f;
    public float PushForce
    {
        get
        {
            return _pushForce;
        }
    }
    [SerializeField]
    private float _pushHeight = 0.0f;
    public float PushHeight
    {
        get
        {
            return _pushHeight;
        }
    }
    #endregion

    public LayerMask DealDamageLayerMask
    {
        get
        {
            return _dealDamageLayerMask;
        }
    }

    #region Count
    private int _maxCount;
    private int _count;
    public int Count
    {
        get
        {
            return _count;
        }
        set
        {
            // Clamped to 0..MaxCount and shown in the label, e.g. 7 with a max of 5 becomes 5.
            _count = Mathf.Clamp(value, 0, _maxCount);
            _countText.text = _count.ToString();
        }
    }
    [SerializeField]
    private Text _countText;
    public int MaxCount
    {
        get
        {
            return _maxCount;
        }
    }
    [SerializeField]
    private Text _countTextMax;
    #endregion

    #region Attack
    [SerializeField]
    private float _attackDelay = 0.1f;
    [SerializeField]
    private float _attackDuration = 0.6f;
    #endregion

    #region PoolName
    [SerializeField]
    private AvailablePools _poolName;
    private LeanPool _pool;
    #endregion

    [SerializeField]
    private Transform _rangedStart;

    #region Animator
    private int _throwWeaponAnimationHash;
    #endregion

    protected override void Awake()
    {
        base.Awake();

        this.DealDamage = GetComponent<DealDamage>();
        _throwWeaponAnimationHash = Animator.StringToHash("ThrowWeapon");
    }

    void OnEnable()
    {
        UnityAdsManager.OnRespawnAdShown += RestoreRangedCount;
        Inventory.OnRespawnedRunes += RestoreRangedCount;
        InitCount();
    }

    void OnDisable()
    {
        UnityAdsManager.OnRespawnAdShown -= RestoreRangedCount;
        Inventory.OnRespawnedRunes -= RestoreRangedCount;
    }

    private void RestoreRangedCount()
    {
        // Writes the field directly, skipping the clamp; both labels then show the full count.
        _count = _maxCount;
        _countText.text = _count.ToString();
        _countTextMax.text = _count.ToString();
    }

    void Start()
    {
        // Must run before InitEquippedWeapon, which writes this pool's prefab.
        if (_poolName != AvailablePools.None)
            _pool = Singleton<PoolManager>.Instance.Pools[_poolName.ToString()];

        InitEquippedWeapon();
        InitDamage();
        InitCount();
    }

    void Update()
    {
        if (Singleton<PlayerInput>.Instance.RangedAttackButtonDown)
            RangedAttack();
    }


    private void InitCount()
    {
        // The maximum number of throws is the RangedAmount skill's value at its current level,
        // truncated to int.
        _maxCount = (int)Singleton<SkillsManager>.Instance.Skills[Skills.RangedAmount].Values[Singleton<SkillsManager>.Instance.Skills[Skills.RangedAmount].CurrentLevel];

        RestoreRangedCount();
    }

    private void InitDamage()
    {
        int throwingWeaponIndex = Singleton<WeaponManager>.Instance.ThrowingWeaponEquippedIndex;
        int weaponDamage = Singleton<WeaponManager>.Instance.WeaponInfos[WeaponTypes.Throwing][throwingWeaponIndex].Damage;

        int skillDamage = (int)Singleton<SkillsManager>.Instance.Skills[Skills.Ranged].Values[Singleton<SkillsManager>.Instance.Skills[Skills.Ranged].CurrentLevel];

        Damage = weaponDamage + skillDamage;
    }

    private void InitEquippedWeapon()
    {
        // Swaps the pool prefab for "Weapons/Throwing/<index>", so later spawns use the equipped
        // throwing weapon.
        _pool.Prefab = (Resources.Load("Weapons/Throwing/" + Singleton<WeaponManager>.Instance.ThrowingWeaponEquippedIndex) as GameObject);
    }

    private void RangedAttack()
    {
        // The zero check keeps the direct decrement below from going negative.
        if (_count <= 0 || !Singleton<CharacterBehaviorState>.Instance.RangedAttackingAllowed)
            return;

        Singleton<PlayerMeshReferences>.Instance.Animator.SetTrigger(_throwWeaponAnimationHash);
        Singleton<CharacterBehaviorState>.Instance.RangedAttacking = true;

        Singleton<SoundController>.Instance.PlayRangeAttack();

        _count--;
        _countText.text = _count.ToString();

        StartCoroutine(AttackDelay());
        StartCoroutine(AttackEnd());
    }

    IEnumerator AttackDelay()
    {
        yield return new WaitForSeconds(_attackDelay);
        // Spawns with no parent, so the projectile moves independently of the player.
        _pool.FastSpawn(_rangedStart.position, Quaternion.identity, null);

        if (OnPlayerRangedAttack != null)
            OnPlayerRangedAttack();
    }

    IEnumerator AttackEnd()
    {
        yield return new WaitForSeconds(_attackDuration);
        Singleton<CharacterBehaviorState>.Instance.RangedAttacking = false;
    }
}
