/*
 * Jitters the camera's local position around its rest point in a coroutine, triggered by gameplay
 * events: killing hits, fallen rigidbodies, cracked platforms, enemy melee impacts and selected
 * boss actions. Only one coroutine is tracked, and each new shake stops the previous one. Update
 * counts the remaining duration down every frame, while the coroutine moves the camera only every
 * _shakeDelay seconds and restores the rest point when time runs out.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class CameraShake : MonoBehaviour
{
    public float shakeDuration;
    public float shakeAmount = 0.7f;

    [SerializeField]
    private float _shakeDelay = 0.1f;

    /// <summary>
    /// Boss action ids, matched against BossExecutable.Id, that get a normal timed shake when the
    /// action starts. This list is checked before the other one.
    /// </summary>
    private readonly int[] _shakeOnBossActionStartIds = { 3, 4, 6, 14 };

    /// <summary>
    /// Ids whose shake lasts as long as the action runs, until BossAIOnActionEnd stops it.
    /// </summary>
    private readonly int[] _shakeOnBossActionExecuting = { 12 };

    /// <summary>
    /// Captured in Awake; every shake offsets from it and returns to it.
    /// </summary>
    private Vector3 originalPos;

    private float _currentShakeDuration;

    private Coroutine _shakingCoroutine;

    private void OnEnable()
    {
        DealDamage.OnEnemyTakeDamage += OnEnemyTakeDamage;

        Health.OnEnemyImpact += OnEnemyTakeDamage;

        TriggerOnRigidbodyFallen.OnRigidbodyFallen += StartShaking;

        BossAI.OnActionStart += BossAIOnActionStart;

        BossAI.OnActionEnd += BossAIOnActionEnd;

        CrackedPlatform.OnPlatformCracked += OnPlatformCracked;

        EnemyAI.OnMeleeAttackImpactStatic += StartShaking;
    }

    private void OnDisable()
    {
        DealDamage.OnEnemyTakeDamage -= OnEnemyTakeDamage;

        Health.OnEnemyImpact -= OnEnemyTakeDamage;

        TriggerOnRigidbodyFallen.OnRigidbodyFallen -= StartShaking;

        BossAI.OnActionStart -= BossAIOnActionStart;

        BossAI.OnActionEnd -= BossAIOnActionEnd;

        CrackedPlatform.OnPlatformCracked -= OnPlatformCracked;

        EnemyAI.OnMeleeAttackImpactStatic -= StartShaking;
    }

    private void OnPlatformCracked(AudioClipArgs audioClipArgs)
    {
        StartShaking();
    }

    private void BossAIOnActionStart(BossActionArgs bossActionArgs)
    {
        if (Enumerable.Contains(_shakeOnBossActionStartIds, bossActionArgs.BossExecutable.Id))
        {
            StartShaking();
        }
        else if (Enumerable.Contains(_shakeOnBossActionExecuting, bossActionArgs.BossExecutable.Id))
        {
            // Infinity minus deltaTime stays infinity, so this shake never expires on its own.
            StartShakingManual(float.PositiveInfinity);
        }
    }
    
    private void BossAIOnActionEnd(BossActionArgs bossActionArgs)
    {
        if (Enumerable.Contains(_shakeOnBossActionExecuting, bossActionArgs.BossExecutable.Id) && _shakingCoroutine != null)
        {
            StopCoroutine(_shakingCoroutine);

            // Stopping the coroutine skips its own reset at the end, so the rest position is
            // restored here.
            transform.localPosition = originalPos;
        }
    }

    void Awake()
    {
        originalPos = transform.localPosition;
    }

    void Update()
    {
        if (_currentShakeDuration > 0f)
        {
            _currentShakeDuration -= Time.deltaTime;
        }
    }

    private IEnumerator Shaking(float manualShakeDuration = 0.5f)
    {
        // A value of zero falls back to shakeDuration. StartShaking passes no argument and so
        // always gets the 0.5 second default.
        _currentShakeDuration = manualShakeDuration == 0f ? shakeDuration : manualShakeDuration;

        WaitForSeconds delay = new WaitForSeconds(_shakeDelay);

        while (_currentShakeDuration > 0f)
        {
            // The offset has no z, so the shake moves x and y only and keeps the rest depth.
            transform.localPosition = originalPos + (Vector3)(Random.insideUnitCircle * shakeAmount);

            yield return delay;
        }

        transform.localPosition = originalPos;
    }

    private void StartShaking()
    {
        // A new shake replaces any running one, including an endless boss shake, and restarts the
        // countdown.
        if (_shakingCoroutine != null)
        {
            StopCoroutine(_shakingCoroutine);
        }

        _shakingCoroutine = StartCoroutine(Shaking());
    }

    private void StartShakingManual(float manualShakeDuration)
    {
        if (_shakingCoroutine != null)
        {
            StopCoroutine(_shakingCoroutine);
        }

        _shakingCoroutine = StartCoroutine(Shaking(manualShakeDuration));
    }
    
    private void OnEnemyTakeDamage(object sender, DealDamageActionArgs e)
    {
        // Only hits that leave the enemy at zero health or below shake the camera.
        if (e.CurrentHealth <= 0)
        {
            StartShaking();
        }
    }
}
