/*
 * Plays this object's AudioSource while the boss reports moving and stops it otherwise, listening
 * to BossAI's static event only while enabled.
 */
using UnityEngine;

public class MovingBossSound : MonoBehaviour
{
    private AudioSource _audioSource;

    void Awake()
    {

        _audioSource = GetComponent<AudioSource>();
    }

    void OnDisable()
    {
        // Unsubscribing keeps the static event from calling this component after it is disabled or
        // destroyed.
        BossAI.OnMovementChange -= OnMovementChange;
    }

    void OnEnable()
    {
        BossAI.OnMovementChange += OnMovementChange;
    }

    void OnMovementChange(MovementChangeArgs movementChangeArgs)
    {
        if (movementChangeArgs.Moving)
        {
            _audioSource.Play();
        }
        else
        {
            _audioSource.Stop();
        }
    }
}
