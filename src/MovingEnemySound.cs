/*
 * Plays this enemy's movement sound, using the EnemyAI found on this object or a parent. Flying
 * enemies start it once in Start. Ground enemies start and stop it as EnemyAI reports movement
 * changes. Death stops it in either case.
 */
using UnityEngine;

public class MovingEnemySound : MonoBehaviour
{
    private EnemyAI _enemyAI;

    private AudioSource _audioSource;

    private void Awake()
    {
        _enemyAI = GetComponentInParent<EnemyAI>();

        _audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        if (_enemyAI.EnemyBehaviorState.Flyable)
            _audioSource.Play();
    }

    private void OnDisable()
    {
        _enemyAI.OnDeath -= OnDeath;

        _enemyAI.OnMovementChange -= OnMovementChange;
    }

    private void OnEnable()
    {
        _enemyAI.OnDeath += OnDeath;

        _enemyAI.OnMovementChange += OnMovementChange;
    }

    private void OnMovementChange(MovementChangeArgs movementChangeArgs)
    {
        // Flying enemies keep the sound started in Start, so movement changes must not stop it.
        if (_enemyAI.EnemyBehaviorState.Flyable)
            return;

        if (movementChangeArgs.Moving)
            _audioSource.Play();
        else
            _audioSource.Stop();
    }

    private void OnDeath()
    {
        _audioSource.Stop();
    }
}
