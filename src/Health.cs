using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hit points of the player, an enemy or a breakable prop. Writing CurrentHealth raises OnHit on a
/// loss and, the first time it reaches zero, OnZeroHealth plus OnPlayerZeroHealth or
/// OnEnemyZeroHealth; Death() follows at once unless a handler set WaitForDeathAnimation, in which
/// case the handler calls Death() itself. The player (tagged "Player") is briefly invulnerable
/// after each hit, respawns at respawnPos and is healed by the restore-health ad.
/// </summary>
public class Health : MonoBehaviour
{
    public delegate void HealthImpactAction(object sender, DealDamageActionArgs e);

    public event Action OnHit;
    public event Action OnZeroHealth;

    public static event Action OnPlayerDeath;
    public static event Action OnPlayerZeroHealth;
    public static event Action OnPlayerHealthInited;
    public static event Action<DealDamageActionArgs> OnPlayerRespawn;
    public static event Action<DealDamageActionArgs> OnPlayerHealthRestoredAd;
    public static event Action OnPlayerHealthRestoreAdMaxCount;
    public static event Action OnPlayerInvulnerableStart;
    public static event Action OnPlayerInvulnerableEnd;
    public static event Action<EnemyDeathActionArgs> OnEnemyDeath;
    public static event Action<EnemyZeroHealthActionArgs> OnEnemyZeroHealth;
    public static event HealthImpactAction OnEnemyImpact;

    private const int HealthPerHeartHalf = 10;

    [SerializeField]
    private int _maxHealth = 30;

    /// <summary>
    /// Set in the inspector for objects that start out immune, e.g. the boss until its dialogue
    /// ends.
    /// </summary>
    [SerializeField]
    private bool _invulnerable;

    /// <summary>
    /// Player only: how long the player stays invulnerable after a hit.
    /// </summary>
    [SerializeField]
    private float _invulnerableTime = 1f;

    /// <summary>
    /// Player only: how many restore-health ads a level allows.
    /// </summary>
    [SerializeField]
    private int _restoreHealthAdMaxCount = 1;

    [SerializeField]
    private AudioClip _deathAudioClip;

    /// <summary>
    /// Marks props such as barrels, whose death is reported with NonEnemy set.
    /// </summary>
    [SerializeField]
    private bool _nonEnemy;

    public int currentHealth;

    public Vector3 respawnPos;

    private bool _isPlayer;

    private bool _zeroHealth;

    private int _restoreHealthAdCount;

    public int CurrentHealth
    {
        get
        {
            return currentHealth;
        }
        set
        {
            bool hit = value < currentHealth;

            currentHealth = value;

            if (hit && OnHit != null)
            {
                OnHit();
            }

            if (currentHealth <= 0)
            {
                if (!_zeroHealth)
                {
                    ZeroHealth();
                }
            }
            else if (hit && _isPlayer && _invulnerableTime > 0)
            {
                StartCoroutine(Invulnerability());
            }
        }
    }

    public int MaxHealth
    {
        get
        {
            return _maxHealth;
        }
    }

    public bool Invulnerable
    {
        get
        {
            return _invulnerable;
        }
        set
        {
            _invulnerable = value;
        }
    }

    public bool WaitForDeathAnimation { get; set; }

    private void Awake()
    {
        _isPlayer = CompareTag("Player");

        currentHealth = _maxHealth;
    }

    private void OnEnable()
    {
        if (!_isPlayer)
        {
            return;
        }

        Inventory.OnRespawnedRunes += Respawn;
        UnityAdsManager.OnRespawnAdShown += Respawn;
        UnityAdsManager.OnRestoreHealthAdShown += OnRestoreHealthAdShown;
    }

    private void OnDisable()
    {
        if (!_isPlayer)
        {
            return;
        }

        Inventory.OnRespawnedRunes -= Respawn;
        UnityAdsManager.OnRespawnAdShown -= Respawn;
        UnityAdsManager.OnRestoreHealthAdShown -= OnRestoreHealthAdShown;
    }

    private void Start()
    {
        if (!_isPlayer)
        {
            return;
        }

        // Before the first checkpoint the player respawns where it started.
        respawnPos = transform.position;

        // The Health skill counts hearts (the skills screen shows it doubled, in halves); a half is
        // HealthPerHeartHalf, as UIHealth draws it.
        var healthSkill = Singleton<SkillsManager>.Instance.Skills[Skills.Health];
        _maxHealth = (int)(healthSkill.Values[healthSkill.CurrentLevel] * 2 * HealthPerHeartHalf);
        currentHealth = _maxHealth;

        if (OnPlayerHealthInited != null)
        {
            OnPlayerHealthInited();
        }
    }

    /// <summary>
    /// Damage from a thrown pickup. It is reported even when nothing was taken, so listeners can
    /// tell an unhurt target by its full health.
    /// </summary>
    public void TakeImpactDamage(int damage)
    {
        if (enabled && !Invulnerable)
        {
            CurrentHealth -= damage;
        }

        if (OnEnemyImpact != null)
        {
            OnEnemyImpact(this, new DealDamageActionArgs(MaxHealth, currentHealth, gameObject));
        }
    }

    /// <summary>
    /// Leaves this Health disabled. The player stays in place and waits for a respawn; anything
    /// else is reported as an enemy death and destroyed.
    /// </summary>
    public void Death()
    {
        enabled = false;

        if (_isPlayer)
        {
            if (OnPlayerDeath != null)
            {
                OnPlayerDeath();
            }

            return;
        }

        if (OnEnemyDeath != null)
        {
            OnEnemyDeath(new EnemyDeathActionArgs(transform.position, _nonEnemy));
        }

        Destroy(gameObject);
    }

    private void ZeroHealth()
    {
        _zeroHealth = true;

        if (OnZeroHealth != null)
        {
            OnZeroHealth();
        }

        if (_isPlayer)
        {
            if (OnPlayerZeroHealth != null)
            {
                OnPlayerZeroHealth();
            }
        }
        else if (OnEnemyZeroHealth != null)
        {
            OnEnemyZeroHealth(new EnemyZeroHealthActionArgs(_deathAudioClip));
        }

        // Read after the handlers ran, since they are the ones that ask to wait.
        if (!WaitForDeathAnimation)
        {
            Death();
        }
    }

    private IEnumerator Invulnerability()
    {
        Invulnerable = true;

        if (OnPlayerInvulnerableStart != null)
        {
            OnPlayerInvulnerableStart();
        }

        yield return new WaitForSeconds(_invulnerableTime);

        Invulnerable = false;

        if (OnPlayerInvulnerableEnd != null)
        {
            OnPlayerInvulnerableEnd();
        }
    }

    private void Respawn()
    {
        transform.position = respawnPos;

        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null)
        {
            body.velocity = Vector3.zero;
        }

        currentHealth = MaxHealth;
        _zeroHealth = false;

        if (OnPlayerRespawn != null)
        {
            OnPlayerRespawn(new DealDamageActionArgs(MaxHealth, currentHealth, gameObject));
        }
    }

    private void OnRestoreHealthAdShown()
    {
        currentHealth = MaxHealth;
        _restoreHealthAdCount++;

        if (OnPlayerHealthRestoredAd != null)
        {
            OnPlayerHealthRestoredAd(new DealDamageActionArgs(MaxHealth, currentHealth, gameObject));
        }

        if (_restoreHealthAdCount >= _restoreHealthAdMaxCount && OnPlayerHealthRestoreAdMaxCount != null)
        {
            OnPlayerHealthRestoreAdMaxCount();
        }
    }
}
