/*
 * Turns the player's zero-health event into a timed death sequence. It marks the shared behavior
 * state as dead, shows the player mesh and sets the animator's died flag, waits WaitTime seconds,
 * then calls Health.Death, re-enables the Health component and clears the flag. A respawn event
 * sets the dead state back to false. Both subscriptions live only between OnEnable and OnDisable.
 */
using System.Collections;
using UnityEngine;

public class Death : Singleton<Death>
{
    private Health _health = null;
    public Health Health
    {
        get => _health;
    }

    private const string DiedAnimationKey = "Died";
    private const float WaitTime = 2;

    protected override void Awake()
    {
        base.Awake();

        // Requires a Health component on the same GameObject, because OnEnable subscribes through
        // _health right after Awake.
        _health = GetComponent<Health>();
        _health.WaitForDeathAnimation = true;
    }

    private void OnEnable()
    {
        _health.OnZeroHealth += OnZeroHealth;
        Health.OnPlayerRespawn += OnPlayerRespawn;
    }

    private void OnDisable()
    {
        _health.OnZeroHealth -= OnZeroHealth;
        Health.OnPlayerRespawn -= OnPlayerRespawn;
    }

    private void OnPlayerRespawn(DealDamageActionArgs dealDamageActionArgs)
    {
        Singleton<CharacterBehaviorState>.Instance.Dead = false;
    }

    private void OnZeroHealth()
    {
        Singleton<CharacterBehaviorState>.Instance.Dead = true;

        StartCoroutine(DyingAnimation());
    }

    private IEnumerator DyingAnimation()
    {
        Singleton<PlayerMeshReferences>.Instance.Mesh.SetActive(true);
        Singleton<PlayerMeshReferences>.Instance.Animator.SetBool(DiedAnimationKey, true);

        // The death call waits for this delay (2 seconds) while the died animation plays.
        yield return new WaitForSeconds(WaitTime);

        _health.Death();

        _health.enabled = true;

        // Clearing the bool returns the animator flag to false, so a later death can set it to
        // true again.
        Singleton<PlayerMeshReferences>.Instance.Animator.SetBool(DiedAnimationKey, false);
    }
}
