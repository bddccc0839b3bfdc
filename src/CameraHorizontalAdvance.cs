/*
 * Smoothly leads the camera ahead of a target in the direction of horizontal input, clamped to
 * CameraController's left and right edges. Camera offset zones set a replacement z on entry and
 * clear it on exit. PlayerMove's level enter and finish events pause it. It also pauses while
 * running is not allowed, unless a cinematic camera move is under way.
 */
using UnityEngine;

// camera advance in horizontal axis from player last position outside of boss level
public class CameraHorizontalAdvance : Singleton<CameraHorizontalAdvance>
{
    private const float SmoothTime = 0.8f;

    private const float AdvanceDistance = 4f;

    [SerializeField]
    private Transform _target;

    private Vector3 _velocity;

    private Vector3 _targetPosition;

    private float _newZPosition;

    private bool _disabled;

    private void OnEnable()
    {
        ChangeCameraOffset.OnChangeCameraOffsetTriggerEnter += OnChangeCameraOffsetTriggerEnter;

        ChangeCameraOffset.OnChangeCameraOffsetTriggerExit += OnChangeCameraOffsetTriggerExit;

        PlayerMove.OnLevelEnterStart += OnLevelEnterStart;

        PlayerMove.OnLevelEnterEnd += OnLevelEnterEnd;

        PlayerMove.OnLevelFinishStart += OnLevelFinishStart;
    }

    private void OnDisable()
    {
        ChangeCameraOffset.OnChangeCameraOffsetTriggerEnter -= OnChangeCameraOffsetTriggerEnter;

        ChangeCameraOffset.OnChangeCameraOffsetTriggerExit -= OnChangeCameraOffsetTriggerExit;

        PlayerMove.OnLevelEnterStart -= OnLevelEnterStart;

        PlayerMove.OnLevelEnterEnd -= OnLevelEnterEnd;

        PlayerMove.OnLevelFinishStart -= OnLevelFinishStart;
    }

    private void OnLevelEnterStart()
    {
        _disabled = true;
    }

    private void OnLevelEnterEnd()
    {
        _disabled = false;
    }

    private void OnLevelFinishStart()
    {
        _disabled = true;
    }

    private void OnChangeCameraOffsetTriggerEnter(ChangeCameraOffsetActionArgs changeCameraOffsetActionArgs)
    {
        // The z is fixed from the target's position at the moment of entry plus the zone's
        // difference, and it is not updated while inside the zone.
        _newZPosition = _target.position.z + changeCameraOffsetActionArgs.OffsetDiff;
    }

    private void OnChangeCameraOffsetTriggerExit(ChangeCameraOffsetActionArgs changeCameraOffsetActionArgs)
    {
        // Zero marks "no active zone", so a computed zone z of exactly 0 is also read as none and
        // leaves the target's own z.
        _newZPosition = 0f;
    }

    private void LateUpdate()
    {
        // && binds tighter than ||, so this returns when disabled, or when running is not allowed
        // and no cinematic move is under way.
        if (_disabled || !Singleton<CharacterBehaviorState>.Instance.RunningAllowed &&
            !Singleton<CharacterBehaviorState>.Instance.CinematicCameraMovement)
        {
            return;
        }

        // With input 0.5 the point lies 4 × 0.5 = 2 units along the target's local right, and the
        // target's rotation and scale also apply.
        _targetPosition = _target.TransformPoint(Vector3.right * AdvanceDistance * Singleton<PlayerInput>.Instance.HorizontalInput);

        _targetPosition = new Vector3(Mathf.Clamp(_targetPosition.x, Singleton<CameraController>.Instance.LeftCameraEdge.position.x,
                Singleton<CameraController>.Instance.RightCameraEdge.position.x),
            _targetPosition.y, _targetPosition.z);
        
        if (_newZPosition != 0f)
        {
            // The zone's z replaces the target's, so one SmoothDamp on _velocity eases all three axes.
            _targetPosition.z = _newZPosition;
        }

        transform.position = Vector3.SmoothDamp(transform.position, _targetPosition, ref _velocity, SmoothTime);
    }
}
