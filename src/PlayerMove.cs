/*
 * Drives the player character. Update reads horizontal input and jump presses, picks ground or air
 * tuning values and turns the player toward its input. FixedUpdate raycasts for ground, hands a
 * movement target and speed cap to CharacterMotor, and feeds the Animator. The ground check also
 * sorts the surface into ice, moving platform or plain ground, and keeps the shared
 * CharacterBehaviorState flags and the collider's physic material in step with it. Coroutines time
 * level entry and finish, stuns, platform sticking and enemy bounces, and static events announce
 * each of these moments to other components.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[RequireComponent(typeof(DealDamage))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(Rigidbody))]
public class PlayerMove : Singleton<PlayerMove>
{
    /// <summary>
    /// The values are -1 and 1 so a cast to int can multiply an x component, as SetIceMovement and
    /// OnEnemyBounce do.
    /// </summary>
    public enum Direction
    {
        Left = -1,
        Right = 1
    }

    public delegate void PlayerMoveAction();

    public static event System.Action OnLevelEnterStart;
    public static event System.Action OnLevelEnterEnd;
    public static event System.Action OnLevelFinishStart;
    public static event System.Action OnLevelFinishEnd;
    public static event System.Action OnJumpOnEnemyHead;
    public static event PlayerMoveAction OnPlayerLanded;
    public static event System.Action OnPlayerJump;
    public static event System.Action OnPlayerJumpAir;
    public static event System.Action<StunArgs> OnPlayerStunned;
    public static event System.Action<IceSlidingArgs> OnPlayerIceSliding;

    public Rigidbody Rigidbody { get; private set; }
    public Collider Collider { get; private set; }
    /// <summary>
    /// Half the collider's height, refreshed by every IsGrounded call and used as the base length
    /// of the ground rays.
    /// </summary>
    public float Dist { get; private set; }
    public int OneWayPlatformLayer
    {
        get { return _oneWayPlatformLayer; }
    }
    /// <summary>
    /// Transforms which player should stay on.
    /// If player doesn't have any on it -> he can't jump.
    /// </summary>
    public Transform[] FloorCheckers
    {
        get { return floorCheckers; }
    }

    public Direction PlayerDirection
    {
        get { return _playerDirection; }
    }
    public PhysicMaterial FrictionlessPhysicMaterial
    {
        get { return _frictionlessPhysicMaterial; }
    }

    public Transform floorChecks;
    public Throwing throwing;
    [SerializeField] private PhysicMaterial _frictionPhysicMaterial;
    [SerializeField] private PhysicMaterial _frictionlessPhysicMaterial;
    [SerializeField] private LayerMask _isGroundedLayerMask;

    public float accel = 70;
    public float airAccel = 18;
    public float decel =  7.6f;
    public float airDecel = 1.1f;
    [Range(0, 5)] public float rotateSpeed = 0.7f;
    [Range(0, 5)] public float airRotateSpeed = .4f;
    public float maxSpeed = 9;
    public float slopeLimit = 40;
    public float slideAmount = 35;
    public float movingPlatformFriction = 7.7f;
    public Vector3 jumpForce = new Vector3(0, 13, 0);
    [SerializeField] private Vector3 _bounceFromEnemyForce = new Vector3(13, 13, 0);
    [SerializeField] private float _knockOffDuration = 2f;
    /// <summary>
    /// Jumps allowed while airborne; CheckLanding resets the used count to 0 on landing.
    /// </summary>
    [SerializeField] private int _maxAirJumpCount = 1;            
    private Direction _playerDirection = Direction.Right;
    private int _enemiesLayer = 13;
    /// <summary>
    /// Compared directly with the layer of the object under a floor checker in IsGrounded.
    /// </summary>
    private int _movingPlatformsLayer = 18;
    private int _oneWayPlatformLayer = 20;
    /// <summary>
    /// Filled from the children of floorChecks in Awake; each child is the origin of one downward
    /// ground ray.
    /// </summary>
    private Transform[] floorCheckers;
    private Quaternion screenMovementSpace;    

    /// <summary>
    /// Seconds spent grounded without a break, reset to 0 while airborne; CheckLanding treats the
    /// first 0.25 s as the landing window.
    /// </summary>
    private float groundedCount = 0;
    private float curAccel = 0;
    private float curDecel = 0;
    private float curRotateSpeed = 0;
    /// <summary>
    /// Angle in degrees between the last ground hit's normal and up; HandleJumping refuses ground
    /// jumps at or above slopeLimit.
    /// </summary>
    private float slope = 0;

    private Vector3 direction;
    private Vector3 moveDirection;
    private Vector3 screenMovementForward;
    private Vector3 screenMovementRight;
    /// <summary>
    /// Horizontal velocity of the moving platform underfoot, added to the speed cap in FixedUpdate
    /// and zeroed whenever the player stands on something else or nothing.
    /// </summary>
    private Vector3 movingObjSpeed = Vector3.zero;

    private CharacterMotor characterMotor;
    private EnemyAI enemyAI;
    private DealDamage dealDamage;
    private int _airJumpCount;
    [SerializeField] private PlayerIceSliding _iceSliding;
    /// <summary>
    /// Non-null only while the 0.5 s sticking delay runs, so IsGrounded starts at most one delay at
    /// a time.
    /// </summary>
    private Coroutine _stickToMovingPlatformCoroutine;
    /// <summary>
    /// Kept so Stun can stop an earlier stun timer before starting a new one.
    /// </summary>
    private Coroutine _stunningCoroutine;
    private int _distanceToTargetHash;
    private int _groundedHash;
    private int _yVelocityHash;
    private int _hitAnimationHash;
    private int _stunnedAnimationHash;
    private int _leftDirectionHash;    

    protected override void Awake()
    {
        base.Awake();
        
        // Parameter names are hashed once so the Animator calls made every physics step don't hash
        // strings each time.
        _distanceToTargetHash = Animator.StringToHash("DistanceToTarget");
        _groundedHash = Animator.StringToHash("Grounded");
        _yVelocityHash = Animator.StringToHash("YVelocity");
        _hitAnimationHash = Animator.StringToHash("Hit");
        _stunnedAnimationHash = Animator.StringToHash("Stunned");
        _leftDirectionHash = Animator.StringToHash("LeftDirection");
        // SetIceMovement sets the sliding bool through this hash, so the ice helper needs it
        // before the first ground check.
        _iceSliding.SlidingAnimationHash = Animator.StringToHash(PlayerIceSliding.SlidingAnimationName);
        
        // Let's throw in this little bit of code here to make sure that our player has a floorChecks assigned - if they don't, we'll create one:
        if (!floorChecks)
        {
            floorChecks = new GameObject().transform;
            floorChecks.name = "FloorChecks";
            floorChecks.parent = transform;
            floorChecks.position = transform.position;

            // A child checker is needed because floorCheckers is built from the children of
            // floorChecks; with no child the array would be empty and IsGrounded could never
            // report ground.
            GameObject checker = new GameObject();
            checker.name = "Check1";
            checker.transform.parent = floorChecks;
            checker.transform.position = transform.position;

            Debug.LogWarning("No 'floorChecks' assigned to PlayerMove script, so a single floorcheck has been created", floorChecks);
        }
        
        dealDamage = GetComponent<DealDamage>();
        characterMotor = GetComponent<CharacterMotor>();
        Rigidbody = GetComponent<Rigidbody>();
        Collider = GetComponent<Collider>();
        // Children are read only here, so checkers added to floorChecks later are never raycast.
        floorCheckers = new Transform[floorChecks.childCount];
        for (int i = 0; i < floorCheckers.Length; i++)
        {
            floorCheckers[i] = floorChecks.GetChild(i);
        }
    }

    /// <summary>
    /// Each subscription to a static event is undone in OnDisable; otherwise the static events
    /// would keep calling a disabled or destroyed player.
    /// </summary>
    void OnEnable()
    {
        CharacterGripping.OnCharacterGrippingExit += OnCharacterGrippingExit;
        DealDamage.OnPlayerTakeDamage += OnPlayerTakeDamage;
        BossAI.OnRunHit += OnBossRunHit;
        Throwing.OnPickup += OnPickup;
        Goal.OnGoalTriggerEnter += OnGoalTriggerEnter;
        // On player jump on head
        EnemyAI.OnPlayerJumpOnHead += EnemyAIOnPlayerJumpOnHead;
        // Chapter text animation
        UIChapterText.OnChapterTextStart += OnChapterTextStart;
        UIChapterText.OnChapterTextContinue += OnChapterTextContinue;
    }

    void OnDisable()
    {
        CharacterGripping.OnCharacterGrippingExit -= OnCharacterGrippingExit;
        DealDamage.OnPlayerTakeDamage -= OnPlayerTakeDamage;
        BossAI.OnRunHit -= OnBossRunHit;
        Throwing.OnPickup -= OnPickup;
        Goal.OnGoalTriggerEnter -= OnGoalTriggerEnter;
        // On player jump on head
        EnemyAI.OnPlayerJumpOnHead -= EnemyAIOnPlayerJumpOnHead;
        // Chapter text animation
        UIChapterText.OnChapterTextStart -= OnChapterTextStart;
        UIChapterText.OnChapterTextContinue -= OnChapterTextContinue;
    }

    /// <summary>
    /// While chapter text shows, the body is made kinematic and gravity-free so physics leaves it
    /// in place until OnChapterTextContinue restores both.
    /// </summary>
    private void OnChapterTextStart()
    {
        Rigidbody.useGravity = false;
        Rigidbody.isKinematic = true;
    }

    private void OnChapterTextContinue()
    {
        Rigidbody.useGravity = true;
        Rigidbody.isKinematic = false;
    }

    /// <summary>
    /// After the bounce, ice and moving-platform state and the platform speed are cleared so the
    /// next ground check starts fresh; the sliding animation and event are switched off only if the
    /// player was on ice.
    /// </summary>
    private void EnemyAIOnPlayerJumpOnHead()
    {
        OnEnemyBounce();

        if (CharacterBehaviorState.Instance.OnIce)
        {
            SetIceMovement(false);
        }

        CharacterBehaviorState.Instance.OnIce = false;
        CharacterBehaviorState.Instance.OnMovingPlatform = false;
        movingObjSpeed = Vector3.zero;
    }

    private void OnGoalTriggerEnter()
    {
        StartCoroutine(FinishingLevel());
    }

    /// <summary>
    /// Raises OnLevelFinishStart, switches on interpolation for the finish, then raises
    /// OnLevelFinishEnd after 0.5 s.
    /// </summary>
    private IEnumerator FinishingLevel()
    {
        if (OnLevelFinishStart != null)
        {
            OnLevelFinishStart();
        }
        
        Rigidbody.interpolation = RigidbodyInterpolation.Interpolate;

        float timeAfterFinish = 0.5f;
        yield return new WaitForSeconds(timeAfterFinish);
        
        if (OnLevelFinishEnd != null)
        {
            OnLevelFinishEnd();
        }
    }

    private void OnPickup(object sender, ThrowingActionArgs throwingActionArgs)
    {
        // Any pickup event, whatever its sender, shifts the player 0.01 units along x.
        transform.position = new Vector3(transform.position.x + 0.01f, transform.position.y, transform.position.z);
    }

    private void Start()
    {
        StartCoroutine(EnteringLevel());
    }
    
    /// <summary>
    /// The player starts this far left of the camera's left edge; with the edge at x = 5 the spawn
    /// x is -8.2, and entry ends once x reaches 4.5.
    /// </summary>
    private const float SpawnPositionOffset = -13.2f;
    private IEnumerator EnteringLevel()
    {
        if (OnLevelEnterStart != null)
        {
            OnLevelEnterStart();
        }

        Rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
        transform.position = new Vector3(CameraController.Instance.LeftCameraEdge.position.x + SpawnPositionOffset,
            CameraController.Instance.LeftCameraEdge.position.y, CameraController.Instance.LeftCameraEdge.position.z);

        // Nothing in this loop moves the player; it waits a frame at a time until x reaches the
        // edge minus 0.5, and keeps waiting if that never happens.
        while (transform.position.x < CameraController.Instance.LeftCameraEdge.position.x - .5f)
        {
            yield return null;      
        }

        Rigidbody.interpolation = RigidbodyInterpolation.None;

        if (OnLevelEnterEnd != null)
        {
            OnLevelEnterEnd();
        }
    }

    /// <summary>
    /// Landing is handled before jumping, so a jump pressed on the landing frame already sees the
    /// air-jump count and Jumping flag reset; Grounded here is the value the last FixedUpdate set.
    /// </summary>
    void Update()
    {
        CheckLanding();

        HandleJumping();

        // For example accel is 70 while grounded and airAccel 18 in the air.
        curAccel = CharacterBehaviorState.Instance.Grounded ? accel : airAccel;
        curDecel = CharacterBehaviorState.Instance.Grounded ? decel : airDecel;
        curRotateSpeed = CharacterBehaviorState.Instance.Grounded ? rotateSpeed : airRotateSpeed;

        // When running is blocked, direction and moveDirection keep their last values and
        // FixedUpdate does not use them.
        if (!CharacterBehaviorState.Instance.RunningAllowed)
        {
            return;
        }

        direction = Vector3.right * PlayerInput.Instance.HorizontalInput;

        // A world point one input unit beside the player: at x = 3 with input -1 the target is x =
        // 2, which FixedUpdate passes to CharacterMotor.MoveTo.
        moveDirection = transform.position + direction;
            
        // Zero input leaves the facing as it is.
        if (CharacterBehaviorState.Instance.RunningAllowed && PlayerInput.Instance.HorizontalInput != 0)
        {
            ChangeDirection(moveDirection);
        }
    }

    void FixedUpdate()
    {
        // Grounded is recomputed from raycasts here; Update reads the result on its next frame.
        CharacterBehaviorState.Instance.Grounded = IsGrounded();

        float currentInput = 0f;

        // With running allowed the motor heads for the input point; on ice with running blocked
        // and the player alive it heads along the stored slide direction; otherwise no MoveTo is
        // made and ManageSpeed still runs with zero input.
        if (CharacterBehaviorState.Instance.RunningAllowed)
        {
            characterMotor.MoveTo(moveDirection, curAccel, 0.7f, true);
            currentInput = PlayerInput.Instance.HorizontalInput;
        }
        else if (CharacterBehaviorState.Instance.OnIce && !CharacterBehaviorState.Instance.Dead)
        {
            characterMotor.MoveTo(transform.position + _iceSliding.SlideDirection, curAccel, 0.7f, true);
            currentInput = _iceSliding.SlideDirection.x;
        }

        // The cap grows by the platform's speed: maxSpeed 9 on a platform moving at 3 gives 12.
        characterMotor.ManageSpeed(curDecel, maxSpeed + movingObjSpeed.magnitude, true, currentInput,
            CharacterBehaviorState.Instance.Grounded);

        // During cinematic camera moves the Animator is told the distance is zero.
        float distanceToTarget = CharacterBehaviorState.Instance.CinematicCameraMovement
            ? 0
            : characterMotor.SqrDistanceToTarget;

        // Parameters are written only while the mesh is active and has an Animator.
        if (PlayerMeshReferences.Instance.Mesh.activeSelf && PlayerMeshReferences.Instance.Animator != null)
        {
            PlayerMeshReferences.Instance.Animator.SetFloat(_distanceToTargetHash, distanceToTarget);
            PlayerMeshReferences.Instance.Animator.SetBool(_groundedHash, CharacterBehaviorState.Instance.Grounded);
            PlayerMeshReferences.Instance.Animator.SetFloat(_yVelocityHash, Rigidbody.velocity.y);
        }
    }

    private void OnBossRunHit()
    {
        // Forced, so a boss run hit stuns even while Invulnerable is set.
        Stun(_knockOffDuration, true);
    }

    private void OnPlayerTakeDamage(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        PlayerMeshReferences.Instance.Animator.SetTrigger(_hitAnimationHash);
    }

    /// <summary>
    /// Leaving a grip is announced as an air jump, then the exit force is applied as an instant
    /// velocity change that ignores mass.
    /// </summary>
    void OnCharacterGrippingExit(object sender, CharacterGrippingActionArgs e)
    {
        if (OnPlayerJumpAir != null)
        {
            OnPlayerJumpAir();
        }

        Rigidbody.AddForce(e.JumpExitForce, ForceMode.VelocityChange);
    }

    /// <summary>
    /// The player turns only when the target lies on the other side from its current facing; an
    /// equal x changes nothing, and the rotation of ±90 degrees about y points the body along ±x.
    /// </summary>
    private void ChangeDirection(Vector3 lookDir)
    {
        if (lookDir.x == transform.position.x)
        {
            return;
        }
        
        if (lookDir.x > transform.position.x)
        {
            if (_playerDirection != Direction.Right)
            {
                PlayerMeshReferences.Instance.Animator.SetBool(_leftDirectionHash, false);
                _playerDirection = Direction.Right;
                OnChangeDirection(Direction.Right);

                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
        }
        else
        {
            if (_playerDirection != Direction.Left)
            {
                PlayerMeshReferences.Instance.Animator.SetBool(_leftDirectionHash, true);
                _playerDirection = Direction.Left;
                OnChangeDirection(Direction.Left);

                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }
    }

    /// <summary>
    /// Turning in the air mirrors horizontal velocity, so 4 becomes -4 and the player flies the new
    /// way at once; on the ground velocity is left alone.
    /// </summary>
    private void OnChangeDirection(Direction direction)
    {
        if (!CharacterBehaviorState.Instance.Grounded)
        {
            Rigidbody.velocity = new Vector3(Rigidbody.velocity.x * -1, Rigidbody.velocity.y, Rigidbody.velocity.z);
        }
    }

    /// <summary>
    /// Casts a ray down from each checker in order; the first hit decides the surface and returns
    /// true, so later checkers are not tested. It also sets IsFallingDown as a side effect.
    /// </summary>
    bool IsGrounded()
    {
        CharacterBehaviorState.Instance.IsFallingDown = Rigidbody.velocity.y < 0.0f;
        Dist = Collider.bounds.extents.y;

        foreach (Transform t in floorCheckers)
        {
            RaycastHit raycastHit;

            // Ray length is half the collider height plus 0.05, so a collider with extents.y of 1
            // casts 1.05 units.
            if (Physics.Raycast(t.position, Vector3.down, out raycastHit, Dist + 0.05f,
                _isGroundedLayerMask))
            {
                slope = Vector3.Angle(raycastHit.normal, Vector3.up);

                // Bit test on the hit's layer: layer 4 gives 1 << 4 = 16, non-zero only if
                // IceLayerMask includes layer 4. Ice is tested before the moving-platform layer.
                if (((1 << raycastHit.transform.gameObject.layer) & _iceSliding.IceLayerMask) != 0)
                {
                    if (!CharacterBehaviorState.Instance.OnIce)
                    {
                        SetIceMovement(true);
                    }
                    
                    CharacterBehaviorState.Instance.OnIce = true;
                    CharacterBehaviorState.Instance.OnMovingPlatform = false;
                    movingObjSpeed = Vector3.zero;
                }
                else if (raycastHit.transform.gameObject.layer == _movingPlatformsLayer)
                {
                    if (!CharacterBehaviorState.Instance.OnMovingPlatform)
                    {
                        CharacterBehaviorState.Instance.OnMovingPlatform = true;
                    }

                    if (CharacterBehaviorState.Instance.OnIce)
                    {
                        SetIceMovement(false);
                    }

                    CharacterBehaviorState.Instance.OnIce = false;

                    // Sticking is delayed: first contact starts a 0.5 s coroutine, and only once
                    // it ends with the player still on a platform does StickToMovingPlatform run
                    // on later ground checks.
                    if (!CharacterBehaviorState.Instance.StickedToMovingPlatform &&
                        _stickToMovingPlatformCoroutine == null)
                    {
                        _stickToMovingPlatformCoroutine = StartCoroutine(StickingToMovingPlatform());
                    }
                    
                    if (CharacterBehaviorState.Instance.StickedToMovingPlatform)
                    {
                        StickToMovingPlatform(raycastHit);
                    }
                }
                else
                {
                    // Plain ground clears platform and ice state and the platform speed.
                    CharacterBehaviorState.Instance.OnMovingPlatform = false;
                    
                    if (CharacterBehaviorState.Instance.OnIce)
                    {
                        SetIceMovement(false);
                    }
                    
                    CharacterBehaviorState.Instance.OnIce = false;
                    movingObjSpeed = Vector3.zero;
                }

                SetPhysicMaterial();
                return true;
            }
        }

        // No checker hit, so the player is airborne; sticking is cleared, and landing on a
        // platform again restarts the 0.5 s delay.
        movingObjSpeed = Vector3.zero;
        CharacterBehaviorState.Instance.StickedToMovingPlatform = false;
        CharacterBehaviorState.Instance.OnMovingPlatform = false;
        SetPhysicMaterial();
        
        return false;
    }

    /// <summary>
    /// The slide direction follows the current facing, so facing Left gives (-1, 0, 0); it is set
    /// both when sliding starts and when it ends.
    /// </summary>
    private void SetIceMovement(bool active)
    {
        PlayerMeshReferences.Instance.Animator.SetBool(_iceSliding.SlidingAnimationHash, active);

        _iceSliding.SlideDirection = Vector3.right * (int) _playerDirection;

        if (OnPlayerIceSliding != null)
        {
            OnPlayerIceSliding(new IceSlidingArgs(active));
        }
    }

    private IEnumerator StickingToMovingPlatform()
    {
        yield return new WaitForSeconds(0.5f);
        _stickToMovingPlatformCoroutine = null;
        // Sticks only if the player is still on a moving platform after the wait.
        CharacterBehaviorState.Instance.StickedToMovingPlatform = CharacterBehaviorState.Instance.OnMovingPlatform;
    }

    /// <summary>
    /// The platform hit must carry a Rigidbody. The player's vertical velocity is matched to the
    /// platform so it rides up and down with it; the two-argument Vector3 also sets z velocity to
    /// 0.
    /// </summary>
    private void StickToMovingPlatform(RaycastHit hit)
    {
        movingObjSpeed = hit.transform.GetComponent<Rigidbody>().velocity;
        
        Rigidbody.velocity = new Vector3(Rigidbody.velocity.x, movingObjSpeed.y);
        movingObjSpeed.y = 0;
        movingObjSpeed.z = 0;

        // Horizontal push per physics step, e.g. platform x speed 2 × 7.7 × 0.02 s step = 0.308
        // added to velocity.
        Rigidbody.AddForce(movingObjSpeed * movingPlatformFriction * Time.fixedDeltaTime, ForceMode.VelocityChange);
    }

    /// <summary>
    /// Friction is used only while on a moving platform and not running, so a standing player is
    /// carried by the platform; the FrictionMaterial flag avoids reassigning the material every
    /// step.
    /// </summary>
    private void SetPhysicMaterial()
    {
        if (CharacterBehaviorState.Instance.OnMovingPlatform && !CharacterBehaviorState.Instance.Running)
        {
            if (!CharacterBehaviorState.Instance.FrictionMaterial)
            {
                Collider.material = _frictionPhysicMaterial;
                CharacterBehaviorState.Instance.FrictionMaterial = true;
            }
        }
        else
        {
            if (CharacterBehaviorState.Instance.FrictionMaterial)
            {
                Collider.material = _frictionlessPhysicMaterial;
                CharacterBehaviorState.Instance.FrictionMaterial = false;
            }
        }
    }

    private void CheckLanding()
    {
        // The assignment inside the ternary yields the updated count, so grounded frames
        // accumulate deltaTime and an airborne frame resets it to 0.
        groundedCount = CharacterBehaviorState.Instance.Grounded ? groundedCount += Time.deltaTime : 0;

        // Inside the window a landing counts only when vertical velocity is below 1, so contact
        // while still rising fast, as at jump take-off, is not treated as landing. Example: first
        // grounded frame with dt 0.016 and velocity y -5 is handled.
        if (groundedCount < 0.25 && groundedCount != 0)
        {
            if (Rigidbody.velocity.y < 1)
            {
                // Closes the landing window, so a landing is handled once and not on every frame of it.
                groundedCount = 0.25f;

                if (OnPlayerLanded != null)
                {
                    OnPlayerLanded();
                }
                
                if (CharacterBehaviorState.Instance.Jumping)
                {
                    CharacterBehaviorState.Instance.Jumping = false;
                }

                if (CharacterBehaviorState.Instance.BouncingFromEnemy)
                {
                    CharacterBehaviorState.Instance.BouncingFromEnemy = false;
                }

                // Air jumps are replenished on every landing.
                _airJumpCount = 0;
            }
        }
    }

    private void HandleJumping()
    {
        if (PlayerInput.Instance.JumpButtonDown && CharacterBehaviorState.Instance.JumpingAllowed)
        {
            // On a 45 degree slope with a limit of 40 no ground jump happens, and since Grounded
            // is true the air-jump branch is skipped too.
            if (CharacterBehaviorState.Instance.Grounded && slope < slopeLimit)
            {
                Jump(jumpForce);
                SoundController.Instance.PlayJump();
                PlayerMeshReferences.Instance.Animator.SetTrigger("Jump");
            }
            else if (!CharacterBehaviorState.Instance.Grounded)
            {
                if (_airJumpCount < _maxAirJumpCount)
                {
                    _airJumpCount++;
                    Jump(jumpForce);
                    PlayerMeshReferences.Instance.Animator.SetTrigger("Jump");
                }
            }
        }
    }

    /// <summary>
    /// The stun event is raised before the timer starts; only a forced stun gets past Invulnerable.
    /// </summary>
    public void Stun(float time, bool forced = false)
    {
        if (!forced && CharacterBehaviorState.Instance.Invulnerable)
        {
            return;
        }
        
        if (OnPlayerStunned != null)
        {
            OnPlayerStunned(new StunArgs(time));
        }

        // A new stun replaces a running one, so the earlier wait cannot end the new stun early.
        if (_stunningCoroutine != null)
        {
            StopCoroutine(_stunningCoroutine);
        }

        _stunningCoroutine = StartCoroutine(Stunning(time));
    }

    /// <summary>
    /// Sets the Stunned flag and animator bool, then clears both after the given seconds.
    /// </summary>
    private IEnumerator Stunning(float time)
    {
        CharacterBehaviorState.Instance.Stunned = true;
        PlayerMeshReferences.Instance.Animator.SetBool(_stunnedAnimationHash, CharacterBehaviorState.Instance.Stunned);

        yield return new WaitForSeconds(time);

        CharacterBehaviorState.Instance.Stunned = false;
        PlayerMeshReferences.Instance.Animator.SetBool(_stunnedAnimationHash, CharacterBehaviorState.Instance.Stunned);
    }

    public void Jump(Vector3 jumpVelocity)
    {
        // When jump is called from outer methods, it will try to invoke event without some verification
        // This is why I set events here
        if (CharacterBehaviorState.Instance.Grounded)
        {
            if (OnPlayerJump != null)
            {
                OnPlayerJump();    
            }
        }
        else
        {
            if (OnPlayerJumpAir != null)
            {
                OnPlayerJumpAir();
            }
        }
        
        // Any jump ends platform sticking, so the platform's push no longer holds the player.
        if (CharacterBehaviorState.Instance.StickedToMovingPlatform)
        {
            CharacterBehaviorState.Instance.StickedToMovingPlatform = false;
        }

        // Vertical velocity is zeroed first so each jump reaches the same height whether the
        // player was rising or falling. The impulse is applied in local axes and scales with mass.
        Rigidbody.velocity = new Vector3(Rigidbody.velocity.x, 0, Rigidbody.velocity.z);

        Rigidbody.AddRelativeForce(jumpVelocity, ForceMode.Impulse);

        // CheckLanding clears this flag on the next landing.
        CharacterBehaviorState.Instance.Jumping = true;
    }

    /// <summary>
    /// Raises both events, zeroes velocity and applies the bounce as a velocity change with x set
    /// by facing: facing Left gives (-13, 13, 0).
    /// </summary>
    public void OnEnemyBounce()
    {
        if (OnJumpOnEnemyHead != null)
        {
            OnJumpOnEnemyHead();
        }

        if (OnPlayerJump != null)
        {
            OnPlayerJump();
        }

        Vector3 force = new Vector3(_bounceFromEnemyForce.x * (int) _playerDirection, _bounceFromEnemyForce.y,
            _bounceFromEnemyForce.z);

        Rigidbody.velocity = Vector3.zero;
        Rigidbody.AddForce(force, ForceMode.VelocityChange);

        StartCoroutine(BouncingFromEnemy());
    }

    /// <summary>
    /// Marks the bounce for 1 s; CheckLanding may clear the flag sooner when the player lands.
    /// </summary>
    IEnumerator BouncingFromEnemy()
    {
        CharacterBehaviorState.Instance.BouncingFromEnemy = true;

        yield return new WaitForSeconds(1.0f);

        if (CharacterBehaviorState.Instance.BouncingFromEnemy)
        {
            CharacterBehaviorState.Instance.BouncingFromEnemy = false;
        }
    }
}

public struct StunArgs
{
    /// <summary>
    /// Calling this() initialises the struct's backing fields before the private setter is used.
    /// </summary>
    public StunArgs(float time) : this()
    {
        Time = time;
    }

    /// <summary>
    /// Stun duration in seconds, as passed to Stun.
    /// </summary>
    public float Time { get; private set; }
}

public struct IceSlidingArgs
{
    public IceSlidingArgs(bool sliding) : this()
    {
        Sliding = sliding;
    }

    /// <summary>
    /// True when ice sliding starts, false when it ends.
    /// </summary>
    public bool Sliding { get; private set; }
}
