/*
 * Runs a one-time camera move toward the boss when something enters this trigger, then plays the
 * boss intro animation. After a dialogue ends, while the boss still has health, it moves the
 * camera back to the player. Both moves go through MoveTo, which drives the CameraController
 * singleton's position and yaw directly. CharacterBehaviorState.CinematicCameraMovement is set
 * true at the start and set false only after the return move. OnStart, OnIntroAnimation and OnEnd
 * mark the stages for listeners.
 */
using System;
using System.Collections;
using UnityEngine;

public class CinematicCameraMove : MonoBehaviour
{
    #region Fields

    [SerializeField] private string _animationKey = "Intro";
    [SerializeField] private float _rotationEulerAngle = 10f;
    [SerializeField] private float _moveTime;

    [SerializeField] private float _zoomTime;

    [SerializeField] private float _timePause;
    
    public static event Action OnStart;
    public static event Action OnIntroAnimation;
    public static event Action OnEnd;
    private AudioSource _audioSource;

    /// <summary>
    /// One-shot guard, so re-entering the trigger does not replay the intro.
    /// </summary>
    private bool _executed;

    #endregion

    #region MonoBehaviour handling

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        DialogueManager.OnDialogueEnd += OnDialogueEnd;
    }

    private void OnDisable()
    {
        DialogueManager.OnDialogueEnd -= OnDialogueEnd;
    }

    private void OnDialogueEnd()
    {
        // The return move runs only while a boss exists and is not at zero health.
        if (Singleton<BossAI>.Instance != null && !Singleton<BossAI>.Instance.IsZeroHealth)
            StartCoroutine(MovingSequenceEnd());
    }

    /// <summary>
    /// The parameterless form runs for any collider entering, so the first object of any kind
    /// starts the sequence.
    /// </summary>
    private void OnTriggerEnter()
    {
        if (_executed)
            return;

        _executed = true;

        StartCoroutine(MovingSequenceStart());
    }

    #endregion

    #region Private methods

    private IEnumerator MovingSequenceStart()
    {
        OnStart?.Invoke();

        Singleton<CharacterBehaviorState>.Instance.CinematicCameraMovement = true;

        var bossPosition = Singleton<BossAI>.Instance.transform.position;

        // The target sits 5.5 to the left of the boss and 2.5 above it, at a fixed z of -6: for a
        // boss at (20, 1, 0) the camera goes to (14.5, 3.5, -6), while the yaw lerps to
        // _rotationEulerAngle.
        yield return StartCoroutine(MoveTo(Singleton<CameraController>.Instance.transform.position,
            new Vector3(bossPosition.x - 5.5f, bossPosition.y + 2.5f, -6f), _moveTime, _rotationEulerAngle));

        // The boss is checked again because the move has just taken _moveTime seconds.
        if (Singleton<BossAI>.Instance != null)
        {
            OnIntroAnimation?.Invoke();

            Singleton<BossAI>.Instance.animatorController.SetTrigger(_animationKey);
        }

        if (_audioSource != null)
        {
            _audioSource.Play();
        }

        yield return new WaitForSeconds(_timePause);
    }

    private IEnumerator MovingSequenceEnd()
    {
        // The player's x is used as is, while y and z get the CameraController Offset; the yaw
        // target for the return is 0.
        Vector3 to = new Vector3(
            Singleton<PlayerMove>.Instance.transform.position.x,
            Singleton<PlayerMove>.Instance.transform.position.y + Singleton<CameraController>.Instance.Offset.y,
            Singleton<PlayerMove>.Instance.transform.position.z + Singleton<CameraController>.Instance.Offset.z);
        yield return StartCoroutine(MoveTo(Singleton<CameraController>.Instance.transform.position, to,
            _moveTime, 0f));
        Singleton<CharacterBehaviorState>.Instance.CinematicCameraMovement = false;
        
        OnEnd?.Invoke();
    }

    private IEnumerator MoveTo(Vector3 from, Vector3 to, float time, float angle)
    {
        float rotationEulerAngleYFrom = Singleton<CameraController>.Instance.transform.localRotation.eulerAngles.y;
        // t advances by deltaTime/time each frame: with time 2 at 60 fps that is about 0.0083 per
        // frame, roughly 120 frames. Vector3.Lerp and Mathf.Lerp clamp t to 0..1.
        for (float t = 0; t <= 1.0f; t += Time.deltaTime / time)
        {
            Singleton<CameraController>.Instance.transform.position = Vector3.Lerp(from, to, t);
            var rotationEulerAngleY = Mathf.Lerp(rotationEulerAngleYFrom, angle, t);
            Singleton<CameraController>.Instance.transform.localRotation = Quaternion.Euler(
                Singleton<CameraController>.Instance.transform.localRotation.eulerAngles.x, rotationEulerAngleY,
                Singleton<CameraController>.Instance.transform.localRotation.eulerAngles.z);
            yield return null;
        }

        // The loop can stop with t just under 1, so the position is snapped to the target; the
        // rotation keeps its last lerped value.
        Singleton<CameraController>.Instance.transform.position = to;
    }

    #endregion
}
