/*
 * Runs the player's melee combo and keeps the equipped melee weapon model and damage in step with
 * the weapon manager and skills. Each attack, from input or from Attack, plays the current punch's
 * animation trigger. Timed coroutines then enable the hit collider after the punch's delay and,
 * after its duration, disable it and move to the next punch. A combo timer restarted by every
 * attack resets the index to the first punch if no attack follows in time. Weapon models are
 * loaded from Resources under the hand bone for their type, and they are hidden while gripping or
 * carrying a throwable.
 */
using UnityEngine;
using System;
using System.Collections;

public class CharacterMelee : Singleton<CharacterMelee>
{
    public static event Action<int> OnPlayerMeleeAttack;
    public static event Action OnPlayerMeleeAttackEnd;

    #region EditorFields
    [SerializeField]
    private PlayerMeleePunch[] _playerMeleePunches;
    [SerializeField]
    private float _comboMaxTime = 1.0f;
    [SerializeField]
    private GameObject _meleeCollider;
    #endregion

    private Coroutine _inCombatCoroutine;

    public int Damage { get; private set; }

    private const string RunningMeleeAnimationKey = "RunningMelee";

    private GameObject _meleeWeapon;

    #region PlayerMeleePunches
    private int _playerMeleePunchIndex = 0;
    /// <summary>
    /// Index into _playerMeleePunches. Any value at or past the end wraps to 0, so with 3 punches,
    /// setting 3 after 2 gives 0.
    /// </summary>
    public int PlayerMeleePunchIndex
    {
        get
        {
            return _playerMeleePunchIndex;
        }
        set
        {
            _playerMeleePunchIndex = value;
            if (_playerMeleePunchIndex >= _playerMeleePunches.Length)
                _playerMeleePunchIndex = 0;
        }
    }
    public PlayerMeleePunch[] PlayerMeleePunches
    {
        get
        {
            return _playerMeleePunches;
        }
    }
    public PlayerMeleePunch CurrentPlayerMeleePunch
    {
        get
        {
            return PlayerMeleePunches[PlayerMeleePunchIndex];
        }
    }
    #endregion

    void OnEnable()
    {
        MeleeWeapon.OnEnemyHit += OnEnemyHit;
        WeaponManager.OnWeaponEquipped += OnWeaponEquipped;
        PlayerMeshManager.OnPlayerMeshChanged += InitEquippedWeapon;
        Throwing.OnPickup += OnPickup;
        Throwing.OnThrow += OnThrow;
        CharacterGripping.OnCharacterGrippingEnter += OnCharacterGrippingEnter;
        CharacterGripping.OnCharacterGrippingExit += OnCharacterGrippingExit;
    }

    void OnDisable()
    {
        MeleeWeapon.OnEnemyHit -= OnEnemyHit;
        WeaponManager.OnWeaponEquipped -= OnWeaponEquipped;
        PlayerMeshManager.OnPlayerMeshChanged -= InitEquippedWeapon;
        Throwing.OnPickup -= OnPickup;
        Throwing.OnThrow -= OnThrow;
        CharacterGripping.OnCharacterGrippingEnter -= OnCharacterGrippingEnter;
        CharacterGripping.OnCharacterGrippingExit -= OnCharacterGrippingExit;
    }

    /// <summary>
    /// Hides the weapon while on a rope; the exit handler below shows it again.
    /// </summary>
    private void OnCharacterGrippingEnter()
    {
        _meleeWeapon.SetActive(false);
    }

    private void OnCharacterGrippingExit(object sender, CharacterGrippingActionArgs characterGrippingActionArgs)
    {
        _meleeWeapon.SetActive(true);
    }

    /// <summary>
    /// Hides the weapon while a throwable is held; OnThrow shows it again.
    /// </summary>
    private void OnPickup(object sender, ThrowingActionArgs throwingActionArgs)
    {
        _meleeWeapon.SetActive(false);
    }

    private void OnThrow(object sender, ThrowingActionArgs throwingActionArgs)
    {
        _meleeWeapon.SetActive(true);
    }

    void Start()
    {
        InitEquippedWeapon();
        InitDamage();
    }

    private void OnWeaponEquipped()
    {
        // Old models are removed first so only the new one sits under the hand bone, and damage is
        // then recomputed for the new weapon.
        RemoveEquippedWeapon();
        InitEquippedWeapon();
        InitDamage();
    }

    private void RemoveEquippedWeapon()
    {
        // Both holders are cleared, whatever type the new weapon has.
        if (Singleton<PlayerMeshReferences>.Instance.AxeTransform.childCount > 0)
        {
            foreach (Transform child in Singleton<PlayerMeshReferences>.Instance.AxeTransform)
            {
                Destroy(child.gameObject);
            }
        }
        if (Singleton<PlayerMeshReferences>.Instance.SwordTransform.childCount > 0)
        {
            foreach (Transform child in Singleton<PlayerMeshReferences>.Instance.SwordTransform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    private void InitEquippedWeapon()
    {
        // Loads the prefab at "Weapons/<type>/<index>", e.g. "Weapons/Sword/2". The cast to
        // GameObject yields null if the asset is of another type.
        GameObject meleeWeapon = Instantiate(Resources.Load("Weapons/" + Singleton<WeaponManager>.Instance.MainWeaponEquippedType + "/" + Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex) as GameObject);

        switch (Singleton<WeaponManager>.Instance.MainWeaponEquippedType)
        {
            case MainWeaponType.Axe:
                // worldPositionStays false keeps the prefab's local offset relative to the hand
                // bone. A type other than Axe or Sword leaves the model unparented.
                meleeWeapon.transform.SetParent(Singleton<PlayerMeshReferences>.Instance.AxeTransform, false);
                break;
            case MainWeaponType.Sword:
                meleeWeapon.transform.SetParent(Singleton<PlayerMeshReferences>.Instance.SwordTransform, false);
                break;
        }

        _meleeWeapon = meleeWeapon;
    }

    private void InitDamage()
    {
        // Casts MainWeaponType to WeaponTypes by numeric value, so this lookup depends on both
        // enums keeping matching values.
        WeaponTypes meleeWeaponTypes = (WeaponTypes)Singleton<WeaponManager>.Instance.MainWeaponEquippedType;
        int meleeWeaponIndex = Singleton<WeaponManager>.Instance.MainWeaponEquippedIndex;
        int weaponDamage = Singleton<WeaponManager>.Instance.WeaponInfos[meleeWeaponTypes][meleeWeaponIndex].Damage;

        // The skill bonus is the Melee skill's value at its current level. For example, weapon
        // damage 10 plus a skill value of 5 gives Damage 15.
        int skillDamage = (int)Singleton<SkillsManager>.Instance.Skills[Skills.Melee].Values[Singleton<SkillsManager>.Instance.Skills[Skills.Melee].CurrentLevel];

        Damage = weaponDamage + skillDamage;
    }

    void Update()
    {
        // The null check skips frames where no PlayerInput instance exists.
        if (Singleton<PlayerInput>.Instance != null && Singleton<PlayerInput>.Instance.MeleeAttackButtonDown)
            MeleeAttack();
    }

    public void Attack()
    {
        MeleeAttack();
    }

    private void MeleeAttack()
    {
        if (!Singleton<CharacterBehaviorState>.Instance.MeleeAttackingAllowed)
            return;

        // In the air the combo jumps to its last punch, so every air attack uses the final punch.
        if (!Singleton<CharacterBehaviorState>.Instance.Grounded)
            PlayerMeleePunchIndex = PlayerMeleePunches.Length - 1;

        Singleton<CharacterBehaviorState>.Instance.MeleeAttacking = true;

        if (Singleton<CharacterBehaviorState>.Instance.Running && Singleton<CharacterBehaviorState>.Instance.Grounded)
        {
            StartCoroutine(CheckRunningAttackAnimationToIdleAttackAnimation());
        }

        Singleton<SoundController>.Instance.PlayMeleeAttack();

        Singleton<PlayerMeshReferences>.Instance.Animator.SetTrigger(CurrentPlayerMeleePunch.AnimationName);

        // Restarting the timer on each attack keeps the combo alive for _comboMaxTime seconds
        // after the latest attack.
        if (_inCombatCoroutine != null)
            StopCoroutine(_inCombatCoroutine);
        _inCombatCoroutine = StartCoroutine(InComboMode());

        // Each coroutine runs up to its first yield at once, so both capture the current punch's
        // delay and duration now. The index only advances when MeleeAttackEnd finishes.
        StartCoroutine(MeleeAttackDelay());
        StartCoroutine(MeleeAttackEnd());
    }

    IEnumerator CheckRunningAttackAnimationToIdleAttackAnimation()
    {
        float time = 0.5f;
        // Runs for up to 0.5 seconds or until running stops, and only waits.
        while (time > 0.0f)
        {
            if (!Singleton<CharacterBehaviorState>.Instance.Running)
                break;

            time -= Time.deltaTime;

            yield return null;
        }
    }

    private void OnEnemyHit()
    {
        // Turns the hit collider off after a hit, so the same swing stops registering further
        // hits.
        _meleeCollider.SetActive(false);
    }

    IEnumerator InComboMode()
    {
        yield return new WaitForSeconds(_comboMaxTime);
        PlayerMeleePunchIndex = 0; //combo ended - reset combo animations
    }

    IEnumerator MeleeAttackDelay()
    {
        yield return new WaitForSeconds(CurrentPlayerMeleePunch.AttackDelayTime);
        _meleeCollider.SetActive(true);
    }

    IEnumerator MeleeAttackEnd()
    {
        // Fires at once with the index of the punch being played, before the duration wait.
        if (OnPlayerMeleeAttack != null)
            OnPlayerMeleeAttack(PlayerMeleePunchIndex);

        yield return new WaitForSeconds(CurrentPlayerMeleePunch.AttackDurationTime);
        _meleeCollider.SetActive(false);
        Singleton<CharacterBehaviorState>.Instance.MeleeAttacking = false;

        // Advances the combo. The setter wraps to 0 after the last punch, and InComboMode may also
        // reset it to 0.
        PlayerMeleePunchIndex++;

        if (OnPlayerMeleeAttackEnd != null)
            OnPlayerMeleeAttackEnd();
    }
}
