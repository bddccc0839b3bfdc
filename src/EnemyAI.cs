/*
 * Drives an enemy each frame: it chooses a melee, ranged or dash-melee attack mode from its
 * triggers, chases or patrols, swings, applies the hit after a delay and then rests in a cooldown.
 * State shared with other components lives on EnemyBehaviorState, whose Swinging and Stunned flags
 * gate Update so attack and movement checks only run between attacks, while the recoil check runs
 * always. Attacks are coroutines: a common swing plays a random animation and sound and waits,
 * then melee or ranged damage is dealt and AfterAttackWait starts the cooldown that ends in
 * OnAttackReady. Health, spawner, animation-event and player-death events are wired in OnEnable
 * and removed in OnDisable, and zero health stops all coroutines and hands the final Death call to
 * the animation or a timer.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]

[RequireComponent(typeof(DealDamage))]

public class EnemyAI : MonoBehaviour
{
    /// <summary>
    /// Raised when a post-attack cooldown starts, after movement has been stopped.
    /// </summary>
    public event Action OnAfterAttackWaitBegin;

    public event Action OnDeath;

    /// <summary>
    /// Carries the new Moving value; most call sites raise it only when the flag actually changes,
    /// but the swing raises it every time.
    /// </summary>
    public event Action<MovementChangeArgs> OnMovementChange;

    public event Action OnMeleeAttackImpact;

    /// <summary>
    /// Static, so listeners need no reference to a particular enemy; raised only by enemies with
    /// _impactStatic set.
    /// </summary>
    public static event Action OnMeleeAttackImpactStatic;

    /// <summary>
    /// Raised on zero health by enemies whose Flyable flag is set.
    /// </summary>
    public static event Action OnFlyingDeath;

    /// <summary>
    /// Raised when the player falls onto this enemy's recoil trigger.
    /// </summary>
    public static event Action OnPlayerJumpOnHead;

    /// <summary>
    /// Raised when the cooldown ends and the enemy may attack again; EnemyAISwitchAttackMode and
    /// EnemyAISwitcher both react to it.
    /// </summary>
    public event Action OnAttackReady;

    /// <summary>
    /// One entry is picked at random as the animator trigger when health reaches zero.
    /// </summary>
    [SerializeField]
    private string[] _deathAnimationKeys = { "Death" };

    [SerializeField] private bool _disablePatrol;

    [SerializeField] private bool _enableRanged;

    [SerializeField] private bool _disableAggro;

    /// <summary>
    /// Applied in SetMode: enables the ranged component, hides the patrol, zeroes acceleration,
    /// which makes Awake mark the enemy stationary, and stops rotating toward the target.
    /// </summary>
    [SerializeField] private bool _turretMode;

    [SerializeField] private ChaseMelee _chaseMelee;

    [SerializeField] private bool _impactStatic;

    /// <summary>
    /// Hidden for a moment on each hit to make a flash, and forced visible again on death.
    /// </summary>
    [SerializeField] private GameObject _flashObject;

    public GameObject GetFlashObject()
    {
        return _flashObject;
    }

    /// <summary>
    /// Zero marks the enemy stationary in Awake; the dash multiplies it by the ChaseMelee modifier.
    /// </summary>
    public float acceleration = 35f;

    public float deceleration = 8f;

    /// <summary>
    /// Turret mode clears it; stationary ranged enemies without it fire with no target.
    /// </summary>
    [SerializeField] private bool _rotateToTarget = true; 

    public float speedLimit = 10f;

    public float pushForce = 10f;

    public float pushHeight = 7f;

    public int attackDmg = 10;

    public bool chase = true;

    /// <summary>
    /// Also decides Flyable (Flyable is !ignoreY) and so whether the Moving or Flying animator bool
    /// is used.
    /// </summary>
    public bool ignoreY = true;

    /// <summary>
    /// Stop distance passed to CharacterMotor.MoveTo both when chasing and when dashing.
    /// </summary>
    public float chaseStopDistance = 0.7f;

    public Animator animatorController;

    public MoveToPoints moveToPointsScript;

    /// <summary>
    /// Finds the target for chasing, rotating and ranged attacks; replaced at runtime through
    /// ChangeSightTrigger.
    /// </summary>
    [SerializeField] private TriggerParent sightTrigger;

    /// <summary>
    /// Its presence enables melee in Awake; a hit object inside it starts a melee swing.
    /// </summary>
    [SerializeField] private TriggerParent attackTrigger;

    /// <summary>
    /// When assigned, only this trigger decides whether a finished melee swing deals damage;
    /// attackTrigger is then not consulted for the hit.
    /// </summary>
    [SerializeField] private TriggerParent _optionalMeleeAttackTrigger;

    /// <summary>
    /// Contact trigger checked every frame, even during swings and cooldowns, for the player
    /// landing on top or touching from the ground.
    /// </summary>
    [SerializeField] private TriggerParent _recoilTrigger;

    private CharacterMotor characterMotor;

    private DealDamage dealDamage;

    /// <summary>
    /// Handle of the running cooldown so AfterAttackWait can stop it before starting another.
    /// </summary>
    private Coroutine _stunCoroutine;

    private EnemyBehaviorState _enemyBehaviorState;

    private IRangedAttackable _rangedAttack;

    [SerializeField]
    private Attack[] _meleeAttacks; 
    
    [SerializeField] 
    private Attack[] _rangedAttacks;

    [SerializeField]
    private float _afterAttackWait = 1.5f;

    [SerializeField]
    private float _afterAttackRangedWait = 1.5f;

    private int[] _attackingAnimationHashes;

    private int[] _rangedAttackingAnimationHashes;

    private int _movingHash;

    private int _flyingHash;

    private int _castHash;

    private Health _health;

    /// <summary>
    /// Set on death; from then on Update returns at once.
    /// </summary>
    private bool _isZeroHealth;

    private EnemyAnimationEvents _enemyAnimationEvents;

    private Coroutine _flashCoroutine;

    [SerializeField] 
    private bool _debugEnemyBehaviorState;

    /// <summary>
    /// When above zero, Health.Death is also called this many seconds after zero health, by
    /// LoopedDeathAnimationWaiting.
    /// </summary>
    [SerializeField] 
    private float _loopedDeathAnimationTime;

    /// <summary>
    /// When false, the dying body stops colliding with the player and is moved to layer 0.
    /// </summary>
    [SerializeField] 
    private bool _collideWhileDying;

    [SerializeField] 
    private Spawner _spawner;

    [SerializeField] 
    private AudioClip _movingAudioClip;
    
    [SerializeField] 
    private bool _disableStun;

    /// <summary>
    /// Target position captured when a dash starts; the dash does not follow the target's later
    /// movement.
    /// </summary>
    private Vector3 _chaseMeleePosition;

    /// <summary>
    /// Non-null while a dash runs; CheckChase and RotateToTarget skip their work then.
    /// </summary>
    private Coroutine _chasingMeleeCoroutine;

    private Collider _collider;

    /// <summary>
    /// Set while the player is dead; Update stops unless aggro is disabled.
    /// </summary>
    private bool _ignorePlayer;
    
    /// <summary>
    /// Animator bool used for locomotion: Moving for ground enemies, Flying for flyers, chosen once
    /// in Awake.
    /// </summary>
    public int MovementMotionHash { get; private set; }

    /// <summary>
    /// Stunned is also set during every post-attack cooldown, so this is true while the enemy rests
    /// after an attack.
    /// </summary>
    public bool IsStunned
    {
        get
        {
            return _enemyBehaviorState.Stunned;
        }
    }

    public bool RotatesToTarget
    {
        get
        {
            return _rotateToTarget;
        }
        set
        {
            _rotateToTarget = value;
        }
    }

    public EnemyBehaviorState EnemyBehaviorState
    {
        get
        {
            return _enemyBehaviorState;
        }
    }

    public EnemyAnimationEvents EnemyAnimationEvents
    {
        get
        {
            return _enemyAnimationEvents;
        }
    }

    /// <summary>
    /// EnemyAISwitchAttackMode changes this between attacks; a new value applies to the next ranged
    /// cooldown.
    /// </summary>
    public float AfterAttackRangedWait
    {
        get
        {
            return _afterAttackRangedWait;
        }
        set
        {
            _afterAttackRangedWait = value;
        }
    }

    private AudioSource _audioSource;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _collider = GetComponent<Collider>();
        _health = GetComponent<Health>();
        // The animation events component sits on the animator's object, so animatorController must
        // be assigned before Awake.
        _enemyAnimationEvents = animatorController.GetComponent<EnemyAnimationEvents>();
        _rangedAttack = GetComponent<RangedAttack>();
        _enemyBehaviorState = GetComponent<EnemyBehaviorState>();

        // Runs before the attack mode is chosen, so turret and ranged flags have already enabled
        // the ranged component and zeroed acceleration.
        SetMode();

        _movingHash = Animator.StringToHash("Moving");

        _flyingHash = Animator.StringToHash("Flying");

        _castHash = Animator.StringToHash("Cast");

        // Keys are hashed once here; SwingAttackCommon sets animator triggers by AnimationId.
        for (int i = 0; i < _meleeAttacks.Length; i++)
        {
            _meleeAttacks[i].AnimationId = Animator.StringToHash(_meleeAttacks[i].AnimationKey);
        }

        for (int i = 0; i < _rangedAttacks.Length; i++)
        {
            _rangedAttacks[i].AnimationId = Animator.StringToHash(_rangedAttacks[i].AnimationKey);
        }

        // Initial mode priority: dash melee, then ranged if the ranged component is enabled, then
        // melee if an attack trigger exists, else none.
        if (_chaseMelee.IsChaseMelee)
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.ChaseMelee;
        }
        else if (_rangedAttack != null && _rangedAttack.enabled)
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Ranged;
        }
        else if (attackTrigger != null)
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Melee;
        }
        else
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.None;
        }

        // Capabilities are kept apart from the current mode so CheckAttackMode can switch between
        // melee and ranged later.
        if (_rangedAttack != null && _rangedAttack.enabled)
        {
            _enemyBehaviorState.CanRangedAttack = true;
        }

        if (attackTrigger != null)
        {
            _enemyBehaviorState.CanMeleeAttack = true;
        }

        // For example, turret mode sets acceleration to 0 in SetMode, so every turret is
        // stationary from here on.
        if (acceleration == 0)
        {
            _enemyBehaviorState.IsStationary = true;
        }

        _enemyBehaviorState.Flyable = !ignoreY;

        if (_debugEnemyBehaviorState)
        {
            DebugEnemyBehaviorState();
        }

        MovementMotionHash = !_enemyBehaviorState.Flyable ? _movingHash : _flyingHash;

        characterMotor = GetComponent<CharacterMotor>();
        
        dealDamage = GetComponent<DealDamage>();

        // The patrol script gets this AI and the motor so it can drive movement itself.
        if (moveToPointsScript != null)
        {
            moveToPointsScript.EnemyAI = this;
            
            moveToPointsScript.CharacterMotor = characterMotor;
        }

        // Patrol counts as available only if the script exists and is still enabled after SetMode,
        // which may have disabled it.
        if (moveToPointsScript == null || (moveToPointsScript != null && !moveToPointsScript.enabled))
        {
            _enemyBehaviorState.CanMoveToPoints = false;
        }
        else
        {
            _enemyBehaviorState.CanMoveToPoints = true;
        }
    }

    /// <summary>
    /// Every subscription here is undone in OnDisable; the static events outlive this component, so
    /// leaving them attached would keep calling a disabled enemy.
    /// </summary>
    private void OnEnable()
    {
        _health.OnZeroHealth += OnZeroHealth;

        _health.OnHit += OnHit;

        _enemyAnimationEvents.OnDeathAnimationEnd += OnDeathAnimationEnd;

        if (_spawner != null)
        {
            _spawner.OnSpawnStart += OnSpawnStart;
            
            _spawner.OnSpawnEnd += OnSpawnEnd;
        }
        
        Health.OnPlayerZeroHealth += OnPlayerZeroHealth;

        Inventory.OnRespawnedRunes += OnRespawn;
        
        UnityAdsManager.OnRespawnAdShown += OnRespawn;
    }

    /// <summary>
    /// Undoes OnPlayerZeroHealth after either respawn route: collisions with the player resume and
    /// Update runs again.
    /// </summary>
    private void OnRespawn()
    {
        _ignorePlayer = false;
        
        Physics.IgnoreCollision(PlayerMove.Instance.Collider, _collider, false);
    }
    
    private void OnDisable()
    {
        _health.OnZeroHealth -= OnZeroHealth;

        _health.OnHit -= OnHit;

        _enemyAnimationEvents.OnDeathAnimationEnd -= OnDeathAnimationEnd;

        if (_spawner != null)
        {
            _spawner.OnSpawnStart -= OnSpawnStart;
            
            _spawner.OnSpawnEnd -= OnSpawnEnd;
        }
        
        Health.OnPlayerZeroHealth -= OnPlayerZeroHealth;

        Inventory.OnRespawnedRunes -= OnRespawn;
        
        UnityAdsManager.OnRespawnAdShown -= OnRespawn;
    }

    /// <summary>
    /// While the player is dead the enemy stops reacting and no longer collides with the player's
    /// collider.
    /// </summary>
    private void OnPlayerZeroHealth()
    {
        _ignorePlayer = true;
        
        Physics.IgnoreCollision(PlayerMove.Instance.Collider, _collider);
    }
    
    /// <summary>
    /// Spawning pauses patrol and plays the cast animation; OnSpawnEnd restores patrol after the
    /// spawner's wait time.
    /// </summary>
    private void OnSpawnStart()
    {
        _enemyBehaviorState.CanMoveToPoints = false;

        if (moveToPointsScript)
        {
            moveToPointsScript.enabled = false;
        }

        _enemyBehaviorState.Spawning = true;
        
        animatorController.SetTrigger(_castHash);
    }
    
    private void OnSpawnEnd()
    {
        StartCoroutine(SpawnEndWaiting());
    }

    private IEnumerator SpawnEndWaiting()
    {
        yield return new WaitForSeconds(_spawner.SpawnAfterWaitTime);
        
        // Patrol is allowed again whenever a patrol script exists.
        _enemyBehaviorState.CanMoveToPoints = moveToPointsScript != null;
        
        if (moveToPointsScript)
        {
            moveToPointsScript.enabled = true;
        }

        _enemyBehaviorState.Spawning = false;
    }
    
    /// <summary>
    /// A new hit restarts the flash: the running one is stopped and the object shown first, so it
    /// cannot stay hidden.
    /// </summary>
    private void OnHit()
    {
        if (_flashCoroutine != null)
        {
            StopCoroutine(_flashCoroutine);

            if (_flashObject != null)
            {
                _flashObject.SetActive(true);
            }
        }
        
        if (_flashObject != null)
        {
            _flashCoroutine = StartCoroutine(Flashing());
        }
    }

    /// <summary>
    /// The flash is a 0.1 s gap during which the flash object is hidden.
    /// </summary>
    private IEnumerator Flashing()
    {
        _flashObject.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        
        _flashObject.SetActive(true);

        // Cleared so OnHit can tell that no flash is running.
        _flashCoroutine = null;
    }

    /// <summary>
    /// Called through EnemyAnimationEvents when the death animation reaches its end event.
    /// </summary>
    private void OnDeathAnimationEnd()
    {
        _health.Death();
    }

    /// <summary>
    /// Accepts only Melee and Ranged and throws for any other mode; the ranged component is enabled
    /// only in Ranged mode, so a ranged component must exist.
    /// </summary>
    public void SetAttackMode(EnemyAttackMode enemyAttackMode)
    {
        switch (enemyAttackMode)
        {
            case EnemyAttackMode.Melee:
            {
                _rangedAttack.enabled = false;

                _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Melee;
                break;
            }
            case EnemyAttackMode.Ranged:
            {
                _rangedAttack.enabled = true;

                _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Ranged;
                break;
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(enemyAttackMode), enemyAttackMode, null);
        }
    }

    /// <summary>
    /// Swaps the active sight trigger by deactivating the old one's object and activating the new
    /// one's; both must be non-null.
    /// </summary>
    public void ChangeSightTrigger(TriggerParent newSightTrigger)
    { 
        sightTrigger.gameObject.SetActive(false);

        newSightTrigger.gameObject.SetActive(true);

        sightTrigger = newSightTrigger;
    }

    /// <summary>
    /// StopAllCoroutines below ends any flash, swing, cooldown, dash or spawn wait, so the flash
    /// object is shown first to avoid leaving it hidden.
    /// </summary>
    private void OnZeroHealth()
    {
        SoundController.Instance.PlayKill();
        
        if (_flashObject != null)
        {
            _flashObject.SetActive(true);
        }
       
        StopAllCoroutines();
        
        // Death itself happens later, from OnDeathAnimationEnd or LoopedDeathAnimationWaiting.
        _health.enabled = false;

        _health.WaitForDeathAnimation = true;

        _isZeroHealth = true;

        if (moveToPointsScript)
        {
            moveToPointsScript.enabled = false;
        }
        
        // Integer Random.Range excludes the upper bound: with 2 keys the index is 0 or 1; the
        // array must not be empty.
        animatorController.SetTrigger(_deathAnimationKeys[UnityEngine.Random.Range(0, _deathAnimationKeys.Length)]);

        if (!_collideWhileDying)
        {
            Physics.IgnoreCollision(_collider, PlayerMove.Instance.Collider);
            gameObject.layer = 0;
        }

        // For example, with a value of 2.5, Health.Death runs 2.5 s after zero health.
        if (_loopedDeathAnimationTime > 0)
        {
            StartCoroutine(LoopedDeathAnimationWaiting());
        }
        
        if (_enemyBehaviorState.Flyable && OnFlyingDeath != null)
        {
            OnFlyingDeath();
        }
        
        if (OnDeath != null)
        {
            OnDeath();
        }
    }

    private IEnumerator LoopedDeathAnimationWaiting()
    {
        yield return new WaitForSeconds(_loopedDeathAnimationTime);

        _health.Death();
    }

    /// <summary>
    /// Applies inspector mode flags; they are separate checks, so several can take effect together.
    /// </summary>
    private void SetMode()
    {
        if (_turretMode)
        {
            _rangedAttack.enabled = true;

            if (moveToPointsScript != null)
            {
                moveToPointsScript.gameObject.SetActive(false);
                
                moveToPointsScript.enabled = false;
            }
            
            // Zero acceleration makes Awake mark the enemy stationary.
            acceleration = 0;

            _rotateToTarget = false;
        }

        if (_enableRanged)
        {
            _rangedAttack.enabled = true;
        }

        if (_disableAggro)
        {
            sightTrigger.gameObject.SetActive(false);
        }

        if (_disablePatrol && moveToPointsScript)
        {
            moveToPointsScript.gameObject.SetActive(false);
            
            moveToPointsScript.enabled = false;
        }
    }

    private void PlaySound(AudioClip audioClip)
    {
        _audioSource.clip = audioClip;

        _audioSource.Play();
    }

    /// <summary>
    /// When started with StartCoroutine it runs up to its wait at once, so Swinging is already true
    /// when the caller returns and the next Update skips further checks.
    /// </summary>
    private IEnumerator SwingAttackCommon(Attack[] attacks)
    {  
        _enemyBehaviorState.Swinging = true;
       
        _enemyBehaviorState.Moving = false;

        if (OnMovementChange != null)
        {
            OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
        }
        
        // Random.Range(0, n) picks an index from 0 to n-1, so the attack array must not be empty.
        Attack randomAttack = attacks[UnityEngine.Random.Range(0, attacks.Length)];
        
        PlaySound(randomAttack.Clip);

        animatorController.SetTrigger(randomAttack.AnimationId); 
        
        // SwingAttackTime is the delay between starting the animation and the caller applying the
        // hit.
        yield return new WaitForSeconds(randomAttack.SwingAttackTime);
    }
    
    /// <summary>
    /// Damage is applied only if the target is still inside the trigger when the swing wait ends.
    /// </summary>
    private IEnumerator SwingMeleeAttack()
    {
        yield return StartCoroutine(SwingAttackCommon(_meleeAttacks));

        // With an optional trigger assigned, attackTrigger is not checked here at all.
        if (_optionalMeleeAttackTrigger != null)
        {
            if (_optionalMeleeAttackTrigger.colliding && _optionalMeleeAttackTrigger.HitObject)
            {
                dealDamage.Attack(_optionalMeleeAttackTrigger.HitObject, attackDmg, pushHeight, pushForce, _disableStun);
            }  
        }
        else if (attackTrigger.colliding && attackTrigger.HitObject)
        {
            dealDamage.Attack(attackTrigger.HitObject, attackDmg, pushHeight, pushForce, _disableStun);
        }

        _enemyBehaviorState.Swinging = false;

        if (OnMeleeAttackImpact != null)
        {
            OnMeleeAttackImpact();
        }
         
        if (_impactStatic && OnMeleeAttackImpactStatic != null)
        {
            OnMeleeAttackImpactStatic();
        }

        // Every melee swing ends in the cooldown, whether it hit or not.
        AfterAttackWait();
    }

    /// <summary>
    /// victim is null for stationary enemies that do not rotate; they fire without a target.
    /// </summary>
    private IEnumerator SwingRangedAttack(Transform victim = null)
    {
        yield return StartCoroutine(SwingAttackCommon(_rangedAttacks));
        
        _rangedAttack.Attack(victim);

        _enemyBehaviorState.Swinging = false;

        AfterAttackWait(true);
    }

    /// <summary>
    /// Player falling onto the enemy: the enemy damages itself for 5 with no push. Player grounded
    /// and touching: the player is pushed with triple force, passing true where melee passes
    /// _disableStun. A player rising through the air triggers neither.
    /// </summary>
    private void CheckRecoil()
    {
        if (_recoilTrigger && _recoilTrigger.colliding && _recoilTrigger.HitObject)
        {
            if (!CharacterBehaviorState.Instance.Grounded && CharacterBehaviorState.Instance.IsFallingDown)
            {
                dealDamage.Attack(gameObject, 5, 0, 0);

                if (OnPlayerJumpOnHead != null)
                {
                    OnPlayerJumpOnHead();
                }
            }
            else if (CharacterBehaviorState.Instance.Grounded) 
            {
                dealDamage.Attack(_recoilTrigger.HitObject, attackDmg, pushHeight, pushForce * 3, true);
            }
        }
    }

    /// <summary>
    /// Dash-melee enemies start their swings from ChasingMelee instead.
    /// </summary>
    private void CheckMeleeAttack()
    {
        if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.ChaseMelee) return;
        
        // Runs whatever the current mode is; CheckAttackMode, called just before, has already
        // switched to Melee when this trigger holds a target.
        if (attackTrigger && attackTrigger.colliding && attackTrigger.HitObject)
        {  
            StartCoroutine(SwingMeleeAttack());
        }
    }

    /// <summary>
    /// Three cases: a moving ranged enemy fires at a seen target, a stationary rotating one fires
    /// at the seen target, and a stationary non-rotating one fires with no target whenever Update
    /// reaches this point.
    /// </summary>
    private void CheckRangedAttack()
    {
        if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.Ranged && !_enemyBehaviorState.IsStationary &&
            !_enemyBehaviorState.Stunned && sightTrigger.colliding && sightTrigger.HitObject)
        {
            StartCoroutine(SwingRangedAttack(sightTrigger.HitObject.transform));
        }
        else if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.Ranged &&
                 _enemyBehaviorState.IsStationary && _rotateToTarget && sightTrigger.colliding &&
                 !_enemyBehaviorState.Stunned)
        {
            StartCoroutine(SwingRangedAttack(sightTrigger.HitObject.transform));
        }
        else if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.Ranged &&
                 !_rotateToTarget && _enemyBehaviorState.IsStationary)
        {
            StartCoroutine(SwingRangedAttack());
        }
    }

    /// <summary>
    /// Melee wins when the attack trigger holds a target, ranged when only the sight trigger does;
    /// with neither, the mode stays as it was.
    /// </summary>
    private void CheckAttackMode()
    {
        if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.ChaseMelee) return;
            
        if (_enemyBehaviorState.CanMeleeAttack && attackTrigger.colliding && attackTrigger.HitObject)
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Melee;
        }
        else if (_enemyBehaviorState.CanRangedAttack && sightTrigger.colliding && sightTrigger.HitObject)
        {
            _enemyBehaviorState.EnemyAttackMode = EnemyAttackMode.Ranged;
        }
    }

    /// <summary>
    /// Dash: patrol is turned off, then MoveTo heads for the snapshot position each frame with
    /// boosted acceleration until it returns true or the attack trigger catches the target, and a
    /// swing always follows. For example, acceleration 35 with the default modifier 3 dashes at
    /// 105.
    /// </summary>
    private IEnumerator ChasingMelee()
    {
        if (moveToPointsScript != null)
        {
            moveToPointsScript.enabled = false;
        }
        
        while (!characterMotor.MoveTo(_chaseMeleePosition, acceleration * _chaseMelee.AccelerationModifier,
            (chaseStopDistance), ignoreY, true))
        { 
            if (attackTrigger && attackTrigger.colliding && attackTrigger.HitObject)
            {
                break;
            }
            
            yield return null;
        }

        StartCoroutine(SwingMeleeAttack());

        // Cleared after the swing has started, so its Swinging flag already blocks Update by the
        // time chase checks could run again.
        _chasingMeleeCoroutine = null;
    }
    
    /// <summary>
    /// Branches in order: start a dash, chase a visible target, stand idle when there is no patrol,
    /// or return to patrol after a 2 s pause.
    /// </summary>
    private void CheckChase()
    {
        if (_chasingMeleeCoroutine != null)
        {
            return;
        }
        
        if (_enemyBehaviorState.EnemyAttackMode == EnemyAttackMode.ChaseMelee && _chasingMeleeCoroutine == null && 
            sightTrigger && sightTrigger.colliding && sightTrigger.HitObject != null && sightTrigger.HitObject.activeInHierarchy)
        {
            if (animatorController)
            {
                animatorController.SetBool(MovementMotionHash, true);
            }

            if (!_enemyBehaviorState.Moving)
            {
                _enemyBehaviorState.Moving = true;

                if (OnMovementChange != null)
                {
                    OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
                }
            }

            _enemyBehaviorState.EnemyMovingMode = EnemyMovingMode.ChasingPlayer;
            
            _chaseMeleePosition = sightTrigger.HitObject.transform.position;

            _chasingMeleeCoroutine = StartCoroutine(ChasingMelee());
        }
        else if (sightTrigger && sightTrigger.colliding && chase && sightTrigger.HitObject != null && sightTrigger.HitObject.activeInHierarchy)
        {
            _enemyBehaviorState.EnemyMovingMode = EnemyMovingMode.MovingToPlayer;
            
            characterMotor.MoveTo(sightTrigger.HitObject.transform.position, acceleration,
                (chaseStopDistance), ignoreY, true);

            if (animatorController)
            {
                animatorController.SetBool(MovementMotionHash, true);
            }

            // A swing started earlier in this Update by CheckMeleeAttack already has Swinging set,
            // and then the enemy is not marked as moving.
            if (!_enemyBehaviorState.Moving && !_enemyBehaviorState.Swinging)
            {
                _enemyBehaviorState.Moving = true;

                if (OnMovementChange != null)
                {
                    OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
                }
            }

            // Patrol is disabled while chasing; the last branch turns it back on.
            if (_enemyBehaviorState.CanMoveToPoints)
            {
                moveToPointsScript.enabled = false; 
            }
        }
        else if (animatorController && !_enemyBehaviorState.CanMoveToPoints)
        {
            animatorController.SetBool(MovementMotionHash, false); 

            if (_enemyBehaviorState.Moving)
            {
                _enemyBehaviorState.Moving = false;

                if (OnMovementChange != null)
                {
                    OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
                }
            }
        }
        else if (_enemyBehaviorState.CanMoveToPoints)
        {
            // After losing the player, it waits MovingToPlayerToMovingToPointsTransitionTime, 2 s
            // of summed deltaTime or about 120 frames at 60 fps, before patrolling again; ground
            // enemies stand still meanwhile, while flyers keep their animation.
            if (_enemyBehaviorState.EnemyMovingMode == EnemyMovingMode.MovingToPlayer &&
                _movingToPlayerToMovingToPointsTransitionTimeWaited < MovingToPlayerToMovingToPointsTransitionTime)
            {
                _movingToPlayerToMovingToPointsTransitionTimeWaited += Time.deltaTime;

                if (!_enemyBehaviorState.Flyable)
                {
                    _enemyBehaviorState.Moving = false;

                    animatorController.SetBool(MovementMotionHash, false);
                }
            }
            else
            {
                // Also reached every frame while patrolling, keeping the timer at zero and the
                // patrol enabled.
                _movingToPlayerToMovingToPointsTransitionTimeWaited = 0;
                
                _enemyBehaviorState.EnemyMovingMode = EnemyMovingMode.MovingToPoints;

                moveToPointsScript.enabled = true;

                animatorController.SetBool(MovementMotionHash, true);
                
                if (!_enemyBehaviorState.Moving)
                {
                    _enemyBehaviorState.Moving = true;

                    if (OnMovementChange != null)
                    {
                        OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
                    }
                }
            }
        }
    }

    private const float MovingToPlayerToMovingToPointsTransitionTime = 2;

    private float _movingToPlayerToMovingToPointsTransitionTimeWaited;

    /// <summary>
    /// Order matters: recoil runs even while stunned or swinging, and the mode is settled before
    /// the melee check, rotation, chase and ranged checks use it.
    /// </summary>
    private void Update()
    {
        // Enemies with aggro disabled keep running after the player dies.
        if (_isZeroHealth || (_ignorePlayer && !_disableAggro))
        {
            return;
        }
        
        CheckRecoil();
        
        if (_enemyBehaviorState.Stunned || _enemyBehaviorState.Swinging)
        {
            return;
        }
     
        CheckAttackMode(); 
        
        CheckMeleeAttack();
   
        RotateToTarget();

        CheckChase(); 

        CheckRangedAttack();
    }

    /// <summary>
    /// Speed limiting and deceleration run on every physics step, including after death.
    /// </summary>
    private void FixedUpdate()
    {
        characterMotor.ManageSpeed(deceleration, speedLimit, ignoreY);
    }

    /// <summary>
    /// Only yaw is applied, so the enemy stays upright; during a dash the heading is left alone.
    /// </summary>
    private void RotateToTarget()
    {
        if (_chasingMeleeCoroutine != null)
        {
            return;
        }
        
        // Any exception is swallowed here, so Update still goes on to CheckChase and
        // CheckRangedAttack.
        try
        {
            if (sightTrigger.colliding && sightTrigger.HitObject && !_enemyBehaviorState.Stunned && _rotateToTarget)
            {
                var targetRotation = Quaternion.LookRotation(sightTrigger.HitObject.transform.position -
                                                             transform.position);
                
                transform.localRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
            }
            else if (moveToPointsScript && moveToPointsScript.enabled && moveToPointsScript.CurrentWaypoint)
            {
                // Without a target, the enemy faces the current patrol waypoint, using local
                // positions.
                var targetRotation = Quaternion.LookRotation(moveToPointsScript.CurrentWaypoint.localPosition -
                                                             transform.localPosition);
                
                transform.localRotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
            }
        }
        catch (Exception)
        {
           
        }
    }

    private void DebugEnemyBehaviorState()
    {
        Debug.Log(gameObject + " EnemyAttackMode " + _enemyBehaviorState.EnemyAttackMode);
        
        Debug.Log(gameObject + " stationary " + _enemyBehaviorState.IsStationary);
        
        Debug.Log(gameObject + " flying " + _enemyBehaviorState.Flyable);
    }

    /// <summary>
    /// Stops a running cooldown before starting a new one, so an older coroutine cannot clear
    /// Stunned early.
    /// </summary>
    private void AfterAttackWait(bool ranged = false)
    {
        if (_stunCoroutine != null)
        {
            StopCoroutine(_stunCoroutine);
        }

        _stunCoroutine = StartCoroutine(AfterAttackWaitCoroutine(ranged));
    }

    /// <summary>
    /// Stunned doubles as the cooldown flag: Update skips attacks and movement until it clears, and
    /// then OnAttackReady fires.
    /// </summary>
    private IEnumerator AfterAttackWaitCoroutine(bool ranged = false)
    {
        if (animatorController)
        {
            animatorController.SetBool(MovementMotionHash, false);
        }

        animatorController.SetBool(MovementMotionHash, false);

        if (_enemyBehaviorState.Moving)
        {
            _enemyBehaviorState.Moving = false;

            if (OnMovementChange != null)
            {
                OnMovementChange(new MovementChangeArgs(_enemyBehaviorState.Moving));
            }
        }

        _enemyBehaviorState.Stunned = true;

        if (OnAfterAttackWaitBegin != null)
        {
            OnAfterAttackWaitBegin();
        }

        // Melee and ranged swings wait _afterAttackWait and _afterAttackRangedWait respectively,
        // 1.5 s each by default.
        if (!ranged)
        {
            yield return new WaitForSeconds(_afterAttackWait);
        }
        else
        {
            yield return new WaitForSeconds(_afterAttackRangedWait);
        }

        _enemyBehaviorState.Stunned = false;
        
        if (OnAttackReady != null)
        {
            OnAttackReady();
        }
    }
}
