/*
 * Plays the AudioSource components on this object one after another, one every _delay seconds,
 * while _playing is true. Awake collects the EnemyAI components on this object and its parents.
 * Start switches playback on if any of them is Flyable. After that, movement-change events from
 * those enemies turn it on or off, but only when none is Flyable. A death event turns it off. The
 * handlers are subscribed in OnEnable and removed in OnDisable.
 */
using UnityEngine;

public class StepsEnemyTimed : MonoBehaviour
{
    private int _audioSourceIndex;
    private EnemyAI[] _enemyAIs;
    private AudioSource[] _audioSources;
    private bool _playing;
    private float _delayWaited;
    [SerializeField]
    private float _delay = 0.5f;

    private void Awake() {
        _enemyAIs = GetComponentsInParent < EnemyAI >();
        _audioSources = GetComponents < AudioSource >();
    }

    private void Start() {
        for ( int i = 0; i < _enemyAIs.Length; i++ ) {
            if ( _enemyAIs[i].EnemyBehaviorState.Flyable ) {
                _playing = true;
            }
        }
    }

    private void OnDisable() {
        for ( int i = 0; i < _enemyAIs.Length; i++ ) {
            _enemyAIs[i].OnDeath -= OnDeath;
            _enemyAIs[i].OnMovementChange -= OnMovementChange;
        }
    }

    /// <summary>
    /// Unity runs Awake before OnEnable on the same component, so _enemyAIs is already filled when
    /// the handlers are subscribed here.
    /// </summary>
    private void OnEnable() {
        for ( int i = 0; i < _enemyAIs.Length; i++ ) {
            _enemyAIs[i].OnDeath += OnDeath;
            _enemyAIs[i].OnMovementChange += OnMovementChange;
        }
    }

    private void OnMovementChange( MovementChangeArgs movementChangeArgs ) {
        // If any enemy is Flyable, movement events are ignored and playback stays as Start set it.
        for ( int i = 0; i < _enemyAIs.Length; i++ ) {
            if ( _enemyAIs[i].EnemyBehaviorState.Flyable ) {
                return;
            }
        }
        _playing = movementChangeArgs.Moving;
    }

    private void OnDeath() {
        _playing = false;
    }

    private void Update() {
        if ( !_playing ) {
            return;
        }

        // The frame that plays a sound adds no deltaTime, so each gap is _delay plus about one
        // frame. With three sources, the index runs 0, 1, 2, 0.
        if ( _delayWaited >= _delay ) {
            _delayWaited = 0;
            _audioSources[_audioSourceIndex].Play();
            _audioSourceIndex++;
            if ( _audioSourceIndex > _audioSources.Length - 1 ) {
                _audioSourceIndex = 0;
            }
        }
        else {
            _delayWaited += Time.deltaTime;
        }
    }
}
