using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
public class BossAI : Singleton<BossAI>
{
    public static event Action<MovementChangeArgs> OnMovementChange;
    public static event Action OnZeroHealth;
    public static event Action<BossActionArgs> OnActionStart;
    public static event Action<BossActionArgs> OnActionEnd;
    public static event Action OnRunHit;

    public GameObject comics;
    public float acceleration = 35f;
    public float deceleration = 8f;
    public float speedLimit = 10f;
    public float pushForce = 10f;
    public float pushHeight = 7f;
    public int _recoilDamage = 10;
    public bool ignoreY = true;
    public float chaseStopDistance = .3f;

    [SerializeField] private BossAttack[] _bossAttacks;
    [SerializeField] private BossContinuousAttack[] _bossContinuousAttacks;
    [SerializeField] private BossSpawn[] _bossSpawns;
    [SerializeField] private BossRun[] _bossRuns;
    [SerializeField] private int[] _iBossExecutableSequenceIds;
    [SerializeField] private float _stunDuration = .1f;
    [SerializeField] private GameObject _flashObject;

    private List<IBossExecutable> _bossExecutables;
    private int _bossExecutablesIndex;
    private Health _health;
    private bool _isZeroHealth;
    private EnemyAnimationEvents _enemyAnimationEvents;

    public EnemyAnimationEvents EnemyAnimationEvents
    {
        get { return _enemyAnimationEvents; }
    }

    public int MovementMotionHash { get; private set; }
    public Animator animatorController;
    [SerializeField] private TriggerParent sightTrigger;
    [SerializeField] private TriggerParent _recoilTrigger;
    private CharacterMotor characterMotor;

    private DealDamage dealDamage;
    private Coroutine _stunCoroutine;
    private Coroutine _afterAttackWaitCoroutine;

    private BossBehaviorState _bossBehaviorState;
    public bool IsStunned
    {
        get { return _bossBehaviorState.Stunned; }
    }

    public Health Health
    {
        get { return _health; }
    }
    public bool IsZeroHealth
    {
        get { return _isZeroHealth; }
    }

    private RangedAttack _rangedAttack;


    private int _hitAnimationHash;
    private int _movingHash;
    private int _flyingHash;
    private int _idleHash;

    private Coroutine _timedChaseRunCoroutine;

    protected override void Awake()
    {
        base.Awake();

        _enemyAnimationEvents = animatorController.GetComponent<EnemyAnimationEvents>();
        _health = GetComponent<Health>();

        //AnimatorHashes
        _movingHash = Animator.StringToHash("Moving");
        _flyingHash = Animator.StringToHash("Flying");
        _idleHash = Animator.StringToHash("Idle");
        _hitAnimationHash = Animator.StringToHash("Hit");

        _rangedAttack = GetComponent<RangedAttack>();
        _bossBehaviorState = GetComponent<BossBehaviorState>();

        _bossBehaviorState.Flying = !ignoreY;

        MovementMotionHash = !_bossBehaviorState.Flying ? _movingHash : _flyingHash;

        characterMotor = GetComponent<CharacterMotor>();
        dealDamage = GetComponent<DealDamage>();

        _audioSource = GetComponent<AudioSource>();
    }


    private void OnEnable()
    {
        _health.OnZeroHealth += HealthOnZeroHealth;
        _health.OnHit += OnHit;
        _enemyAnimationEvents.OnDeathAnimationEnd += OnDeathAnimationEnd;
        BossMinion.OnMinionKilled += OnMinionKilled;
        DialogueManager.OnDialogueEnd += OnDialogueEnd;
        Health.OnPlayerRespawn += OnPlayerRespawn;
    }

   private void OnDisable()
    {
        _health.OnZeroHealth -= HealthOnZeroHealth;
        _health.OnHit -= OnHit;
        _enemyAnimationEvents.OnDeathAnimationEnd -= OnDeathAnimationEnd;
        BossMinion.OnMinionKilled -= OnMinionKilled;
        DialogueManager.OnDialogueEnd -= OnDialogueEnd;
        Health.OnPlayerRespawn -= OnPlayerRespawn;
    }
   
   private void OnPlayerRespawn(DealDamageActionArgs dealDamageActionArgs)
   {
       _health.currentHealth = _health.MaxHealth;
   }

    public void Initiate()
    {
        OnDialogueEnd();
    }

    private void OnDialogueEnd()
    {
        if (_isZeroHealth)
        {
            OnMovementChange?.Invoke(new MovementChangeArgs(false));
            animatorController.SetTrigger("Death");
        }
        else
        {
            OnMovementChange?.Invoke(new MovementChangeArgs(true));
            _health.Invulnerable = false;
        }
    }

    private int _spawnedMinionsCount;
    private void OnMinionKilled()
    {
        _spawnedMinionsCount--;
    }

    private void OnDeathAnimationEnd()
    {
        if (comics != null)
        {
            comics.SetActive(true);
        }
        _health.Death();
    }

    private void HealthOnZeroHealth()
    {
        OnZeroHealth?.Invoke();

        if (_lastContinuosAttackParticleSystem != null)
        {
            _lastContinuosAttackParticleSystem.Stop();
        }

        if (_flashObject != null)
        {
            _flashObject.SetActive(true);
        }

        StopAllCoroutines();

        _health.enabled = false;
        _health.WaitForDeathAnimation = true;

        _isZeroHealth = true;

        animatorController.SetBool(MovementMotionHash, false);
        animatorController.SetBool("Run", false);
        animatorController.SetTrigger("Death");
    }

    private void Start()
    {
        InitBossExecutables();
        ExecuteLoop();
    }

    private void InitBossExecutables()
    {
        _bossExecutables = new List<IBossExecutable>();
        foreach (var bossExecutableSequenceId in _iBossExecutableSequenceIds)
        {
            ScanBossExecutable(bossExecutableSequenceId, _bossAttacks);
            ScanBossExecutable(bossExecutableSequenceId, _bossContinuousAttacks);
            ScanBossExecutable(bossExecutableSequenceId, _bossRuns);
            ScanBossExecutable(bossExecutableSequenceId, _bossSpawns);
        }
    }

    private void ScanBossExecutable(int id, IBossExecutable[] iBossExecutables)
    {
        var executables = iBossExecutables.Where(bossExecutable => bossExecutable.Id == id);
        foreach (var executable in executables)
        {
            _bossExecutables.Add(executable);
        }
    }

    private void ExecuteLoop()
    {
        var bossExecutable = _bossExecutables[_bossExecutablesIndex];

        if (bossExecutable is BossAttack)
        {
            var bossAttack = bossExecutable as BossAttack;
            _bossBehaviorState.EnemyAttackMode = bossAttack.AttackMode;
        }
        else if (bossExecutable is BossSpawn)
        {
            _bossBehaviorState.Spawning = true;
        }
        else if (bossExecutable is BossRun)
        {
            var bossRun = bossExecutable as BossRun;
            if (bossRun.DestinationTarget == null)
            {
                bossRun.DestinationTarget = PlayerMove.Instance.transform;
            }
            animatorController.SetBool(MovementMotionHash, true);
            animatorController.SetBool(bossRun.AnimatorKey, true);
            _bossBehaviorState.Running = true;
            if (bossRun.TimedRunTime > 0)
            {
                _timedChaseRunCoroutine = StartCoroutine(TimedChaseRunning(bossRun.TimedRunTime));
            }
            OnActionStart?.Invoke(new BossActionArgs(bossExecutable));
        }
        else if (bossExecutable is BossContinuousAttack)
        {
            var bossContinuousAttack = bossExecutable as BossContinuousAttack;
            if (bossContinuousAttack.PlayerHealth == null)
            {
                bossContinuousAttack.PlayerHealth = PlayerMove.Instance.GetComponent<Health>();
            }
            _bossBehaviorState.ContinuousAttack = true;
        }
    }

    private void IncrementBossExecutablesIndex()
    {
        _bossExecutablesIndex++;
        if (_bossExecutablesIndex >= _bossExecutables.Count)
        {
            _bossExecutablesIndex = 0;
        }
    }

    private Coroutine _flashCoroutine;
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

    private IEnumerator Flashing()
    {
        _flashObject.SetActive(false);
        yield return new WaitForSeconds(.1f);
        _flashObject.SetActive(true);
        _flashCoroutine = null;
    }

    private bool cooldown;
    private IEnumerator SwingAttack(IBossExecutable bossExecutable)
    {
        cooldown = true;
        OnMovementChange?.Invoke(new MovementChangeArgs(false));

        var bossAttack = bossExecutable as BossAttack;
        if (bossAttack == null) throw new NullReferenceException();

        _bossBehaviorState.Swinging = true;

        if (bossAttack.AudioClip != null)
        {
            _audioSource.clip = bossAttack.AudioClip;
            _audioSource.Play();
        }

        if (bossExecutable.AnimatorKey != string.Empty)
        {
            animatorController.SetTrigger(bossExecutable.AnimatorKey);
        }

        yield return new WaitForSeconds(bossExecutable.SwingTime);
        OnActionStart?.Invoke(new BossActionArgs(bossExecutable));

        if (bossAttack.AttackTrigger && bossAttack.AttackTrigger.colliding && bossAttack.AttackTrigger.HitObject)
        {
            dealDamage.Attack(bossAttack.AttackTrigger.HitObject, bossAttack.Damage, pushHeight,
                bossAttack.PushForce);
        }

        if (bossAttack.StunTime > 0 && bossAttack.AttackTrigger && bossAttack.AttackTrigger.colliding && bossAttack.AttackTrigger.HitObject)
        {
            PlayerMove.Instance.Stun(bossAttack.StunTime);
        }

        if (bossAttack.MeleeAttackImpactParticlesPoolName != AvailablePools.None)
        {
            GameObject particlesImpact = 
                PoolManager.Instance.Pools[bossAttack.MeleeAttackImpactParticlesPoolName.ToString()].FastSpawn(
              bossAttack.ImpactTransform.position, Quaternion.identity, null);
            PoolManager.Instance.Pools[bossAttack.MeleeAttackImpactParticlesPoolName.ToString()].FastDespawn(particlesImpact, 1f);   
        }
        if (bossAttack.AudioClipImpact != null)
        {
            _audioSource.clip = bossAttack.AudioClipImpact;
            _audioSource.Play();
        }

        _bossBehaviorState.Swinging = false;
        AfterAttackWait(bossExecutable);
        yield return new WaitForSeconds(0.4f);
        cooldown = false;
    }

    private IEnumerator SwingRangedAttack(IBossExecutable bossExecutable, Transform victim)
    {
        OnMovementChange?.Invoke(new MovementChangeArgs(false));

        var bossAttack = _bossExecutables[_bossExecutablesIndex] as BossAttack;
        if (bossAttack == null) throw new NullReferenceException();

        _bossBehaviorState.Swinging = true;

        if (bossAttack.AudioClip != null)
        {
            _audioSource.clip = bossAttack.AudioClip;
            _audioSource.Play();
        }

        if (animatorController && bossExecutable.AnimatorKey != string.Empty)
        {
            animatorController.SetTrigger(bossExecutable.AnimatorKey);
        }

        if (bossAttack.HideGameObject != null)
        {
            bossAttack.HideGameObject.SetActive(false);
        }

        yield return new WaitForSeconds(bossExecutable.SwingTime);
        if (bossAttack.HideGameObject != null)
        {
            bossAttack.HideGameObject.SetActive(true);
        }
        OnActionStart?.Invoke(new BossActionArgs(bossExecutable));
        _rangedAttack.Attack(victim, bossAttack.Damage);

        _bossBehaviorState.Swinging = false;
        AfterAttackWait(bossExecutable);
    }

    private void CheckRecoil()
    {
        if (!_recoilTrigger) return;
        if (_recoilTrigger.colliding && _recoilTrigger.HitObject)
        {
            if (!CharacterBehaviorState.Instance.Grounded && CharacterBehaviorState.Instance.IsFallingDown)
            {
                dealDamage.Attack(_recoilTrigger.HitObject, _recoilDamage, 0f, 0f);
                PlayerMove.Instance.OnEnemyBounce();
            }
            else if (CharacterBehaviorState.Instance.Grounded)
            {
                dealDamage.Attack(_recoilTrigger.HitObject, _recoilDamage, pushHeight, pushForce * 3f);
            }
        }
    }

    private void CheckRunKnockOff()
    {
        if (!_recoilTrigger) return;
        if (_recoilTrigger.colliding && _recoilTrigger.HitObject)
        {
            var bossRun = _bossExecutables[_bossExecutablesIndex] as BossRun;

            dealDamage.Attack(_recoilTrigger.HitObject, _recoilDamage, pushHeight, bossRun.PushForce);
            OnRunHit?.Invoke();
            _bossBehaviorState.Running = false;
            SetNextNonRunExecutableIndex(_bossExecutablesIndex);
            ChaseFinish();
        }
    }

    private void CheckContinuousAttack(IBossExecutable bossExecutable)
    {
        OnMovementChange?.Invoke(new MovementChangeArgs(false));

        var bossContinuousAttack = bossExecutable as BossContinuousAttack;
        if (bossContinuousAttack.AttackTrigger && bossContinuousAttack.AttackTrigger.colliding &&
            bossContinuousAttack.AttackTrigger.HitObject)
        {
            StartCoroutine(ContinuousAttacking(bossExecutable));
        }
    }

    private AudioSource _audioSource;
    private ParticleSystem _lastContinuosAttackParticleSystem;
    private IEnumerator ContinuousAttacking(IBossExecutable bossExecutable)
    {
        var bossContinuousAttack = bossExecutable as BossContinuousAttack;
        if (bossContinuousAttack == null) throw new NullReferenceException();
            
        if (bossContinuousAttack.AudioClip != null)
        {
            _audioSource.clip = bossContinuousAttack.AudioClip;
            _audioSource.Play();
        }

        if (bossContinuousAttack.AnimatorKey != string.Empty)
        {
            animatorController.SetBool(bossContinuousAttack.AnimatorKey, true);
        }

        _bossBehaviorState.Swinging = true;

        yield return new WaitForSeconds(bossContinuousAttack.SwingTime);
        _lastContinuosAttackParticleSystem = bossContinuousAttack.ParticleSystem;
        bossContinuousAttack.ParticleSystem.Play();
        var timer = bossContinuousAttack.ContinuousTime;
        _bossBehaviorState.Stunned = true;

        while (timer >= 0)
        {
            if (!bossContinuousAttack.PlayerHealth.Invulnerable && bossContinuousAttack.AttackTrigger.colliding && bossContinuousAttack.AttackTrigger.HitObject)
            {
                dealDamage.Attack(bossContinuousAttack.AttackTrigger.HitObject, bossContinuousAttack.Damage, 
                pushHeight, pushForce);
            }

            timer -= Time.deltaTime;
            yield return null;
        }

        _bossBehaviorState.Stunned = false;
        bossContinuousAttack.ParticleSystem.Stop();

        if (bossContinuousAttack.AnimatorKey != string.Empty)
        {
            animatorController.SetBool(bossContinuousAttack.AnimatorKey, false);
        }

        _bossBehaviorState.ContinuousAttack = false;
        _bossBehaviorState.Swinging = false;
        AfterAttackWait(bossExecutable);
    }

    private void CheckSpawn(IBossExecutable bossExecutable)
    {
        OnMovementChange?.Invoke(new MovementChangeArgs(false));

        var bossSpawn = bossExecutable as BossSpawn;
        if (bossSpawn != null)
        {
            if (bossSpawn.SpawnAfterAllDespawned && _spawnedMinionsCount > 0)
            {
                OnActionEnd?.Invoke(new BossActionArgs(bossExecutable));
                _bossBehaviorState.EnemyAttackMode = EnemyAttackMode.None;
                _bossBehaviorState.Spawning = false;
                IncrementBossExecutablesIndex();
                ExecuteLoop();
                return;
            }
            if (bossSpawn.SpawnTrigger == null || (bossSpawn.SpawnTrigger.colliding && bossSpawn.SpawnTrigger.HitObject))
            {
                StartCoroutine(Spawning(bossExecutable));
            }
        }
    }

    private IEnumerator Spawning(IBossExecutable bossExecutable)
    {
        var bossSpawn = bossExecutable as BossSpawn;
        if (bossSpawn == null) throw new NullReferenceException();
        _bossBehaviorState.Swinging = true;

        if (bossSpawn.AudioClip != null)
        {
            _audioSource.clip = bossSpawn.AudioClip;
            _audioSource.Play();
        }

        animatorController.SetTrigger(bossExecutable.AnimatorKey);
        yield return new WaitForSeconds(bossExecutable.SwingTime);
        OnActionStart?.Invoke(new BossActionArgs(bossExecutable));
        Spawn(bossExecutable);
        _bossBehaviorState.Swinging = false;
        _bossBehaviorState.Spawning = false;

        AfterAttackWait(bossExecutable);
    }

    private void Spawn(IBossExecutable bossExecutable)
    {
        var bossSpawn = bossExecutable as BossSpawn;
        if (bossSpawn == null) throw new NullReferenceException();

        var iterationSpawnPoints = bossSpawn.SpawnPointTransforms.ToList();
        for (int i = 0; i < bossSpawn.SpawnCount; i++)
        {
            var spawnPointTransform = iterationSpawnPoints[UnityEngine.Random.Range(0, iterationSpawnPoints.Count)];
            iterationSpawnPoints.Remove(spawnPointTransform);
            if (bossSpawn.EnemySpawnPoolName != AvailablePools.None)
            {
                PoolManager.Instance.Pools[bossSpawn.EnemySpawnPoolName.ToString()].FastSpawn(
                    spawnPointTransform.position,
                    Quaternion.Euler(0f, -90f, 0f), null);
            }
        }
        if (bossSpawn.SpawnAfterAllDespawned)
        {
            _spawnedMinionsCount = bossSpawn.SpawnCount;
        }
    }

    private void MeleeAttack(IBossExecutable bossExecutable)
    {
        var bossAttack = bossExecutable as BossAttack;
        if (bossAttack == null) throw new NullReferenceException();

        if (bossAttack.AttackNoTarget || (bossAttack.AttackTrigger && bossAttack.AttackTrigger.colliding &&
                                          bossAttack.AttackTrigger.HitObject))
        {
            StartCoroutine(SwingAttack(bossExecutable));
        }
    }

    private void RangedAttack(IBossExecutable bossExecutable)
    {
        if (!sightTrigger) return;
        if (!(sightTrigger.colliding && sightTrigger.HitObject)) return;

        var bossAttack = bossExecutable as BossAttack;
        Transform victim;
        if (bossAttack.RangedAimRandoms.Length == 0)
        {
            victim = sightTrigger.HitObject.transform;
        }
        else
        {
            var index = UnityEngine.Random.Range(0, bossAttack.RangedAimRandoms.Length);
            victim = bossAttack.RangedAimRandoms[index];
        }
        StartCoroutine(SwingRangedAttack(bossExecutable, victim));
    }

    private void Chase()
    {
        if (sightTrigger && sightTrigger.colliding && sightTrigger.HitObject != null && sightTrigger.HitObject.activeInHierarchy)
        {
            characterMotor.MoveTo(sightTrigger.HitObject.transform.position, acceleration, chaseStopDistance, ignoreY);
            if (animatorController)
            {
                animatorController.SetBool(MovementMotionHash, true);
            }
        }
        else
        {
            animatorController.SetBool(MovementMotionHash, false);
        }
    }

    private void ChaseRun()
    {
        OnMovementChange?.Invoke(new MovementChangeArgs(false));

        var bossRun = _bossExecutables[_bossExecutablesIndex] as BossRun;
        var finished = characterMotor.MoveTo(bossRun.DestinationTarget.position, 
            acceleration * bossRun.AccelerationModifier, chaseStopDistance, ignoreY);
        if (finished)
        {
            ChaseFinish();
        }
    }

    private IEnumerator TimedChaseRunning(float time)
    {
        yield return new WaitForSeconds(time);
        ChaseFinish();
    }
    
    private void ChaseFinish()
    {
        if (_timedChaseRunCoroutine != null)
        {
            StopCoroutine(_timedChaseRunCoroutine);   
        }
        var bossRun = _bossExecutables[_bossExecutablesIndex] as BossRun;
        animatorController.SetBool(bossRun.AnimatorKey, false);
        _bossBehaviorState.Running = false;
        AfterAttackWait(bossRun);
    }

    private void SetNextNonRunExecutableIndex(int startIndex)
    {
        for (var i = startIndex; i < _bossExecutables.Count; i++)
        {
            if (!(_bossExecutables[i] is BossRun))
            {
                _bossExecutablesIndex = i - 1;
                return;
            }
        }
        _bossExecutablesIndex = _bossExecutables.Count - 1;
    }

    private void Update()
    {
        if (_isZeroHealth) return;

        if (!_bossBehaviorState.Running)
        {
            CheckRecoil();
        }
        else
        {
            CheckRunKnockOff();    
        }

        if (_bossBehaviorState.Stunned || _bossBehaviorState.Swinging) return;

        RotateToTarget();

        if (cooldown) return;
        switch (_bossBehaviorState.EnemyAttackMode)
        {
            case EnemyAttackMode.Melee:
                MeleeAttack(_bossExecutables[_bossExecutablesIndex]);
                break;
            case EnemyAttackMode.Ranged:
                RangedAttack(_bossExecutables[_bossExecutablesIndex]);
                break;
            case EnemyAttackMode.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        if (_bossBehaviorState.ContinuousAttack)
        {
            CheckContinuousAttack(_bossExecutables[_bossExecutablesIndex]);
        }
        
        if (_bossBehaviorState.Spawning)
        {
            CheckSpawn(_bossExecutables[_bossExecutablesIndex]);
        }

        if (!_bossBehaviorState.Running)
        {
            Chase();
        }
        else if (_bossBehaviorState.EnemyAttackMode == EnemyAttackMode.None && _bossBehaviorState.Running)
        {
            ChaseRun();
        }
    }

    private void FixedUpdate()
    {
        characterMotor.ManageSpeed(deceleration, speedLimit, ignoreY);
    }

    private void RotateToTarget()
    {
        if (sightTrigger.colliding && sightTrigger.HitObject && !_bossBehaviorState.Stunned)
        {
            Vector3 lookTarget;
            if (_bossBehaviorState.Running)
            {
                var bossRun = _bossExecutables[_bossExecutablesIndex] as BossRun;
                lookTarget = bossRun.DestinationTarget.position;
            }
            else
            {
                lookTarget = sightTrigger.HitObject.transform.position;
            }
            var lookRot = Quaternion.LookRotation(lookTarget - transform.position);
            transform.rotation = Quaternion.Euler(0, lookRot.eulerAngles.y, 0);
        }
    }

    public void Stun()
    {
        if (_stunCoroutine != null)
        {
            StopCoroutine(_stunCoroutine);
        }
        _stunCoroutine = StartCoroutine(StunCoroutine());
    }

    IEnumerator StunCoroutine()
    {
        if (animatorController)
        {
            animatorController.SetBool(MovementMotionHash, false);
            animatorController.SetTrigger(_hitAnimationHash);
        }

        _bossBehaviorState.Stunned = true;
        yield return new WaitForSeconds(_stunDuration);
        _bossBehaviorState.Stunned = _afterAttackWaitCoroutine != null;
    }

    private void AfterAttackWait(IBossExecutable bossExecutable)
    {
        if (_stunCoroutine != null)
        {
            StopCoroutine(_stunCoroutine);
        }
        _afterAttackWaitCoroutine = StartCoroutine(AfterAttackWaitCoroutine(bossExecutable));
    }

    IEnumerator AfterAttackWaitCoroutine(IBossExecutable bossExecutable)
    {
        OnMovementChange?.Invoke(new MovementChangeArgs(true));

        if (animatorController)
        {
            animatorController.SetBool(MovementMotionHash, false);
        }

        _bossBehaviorState.Stunned = true;

        OnActionEnd?.Invoke(new BossActionArgs(bossExecutable));

        var waitTime =
            bossExecutable.AfterWaitTimesRandom[UnityEngine.Random.Range(0, bossExecutable.AfterWaitTimesRandom.Length)];
        yield return new WaitForSeconds(waitTime);
        _afterAttackWaitCoroutine = null;
        _bossBehaviorState.Stunned = false;

        _bossBehaviorState.EnemyAttackMode = EnemyAttackMode.None;

        IncrementBossExecutablesIndex();
        ExecuteLoop();
    }
}

public class BossActionArgs
{
    public BossActionArgs(IBossExecutable bossExecutable)
    {
        BossExecutable = bossExecutable;
    }

    public IBossExecutable BossExecutable { get; private set; }
}
