/*
 * Places the camera in each LateUpdate at the player's position plus a fixed offset. Its x is
 * clamped between a left edge set in the inspector and the Goal object, which serves as the right
 * edge. Cinematic camera moves pause it between their start and end events, and Start needs the
 * PlayerMove and Goal instances to exist.
 */
using UnityEngine;

// classic side scroll camera controller
public class CameraController : Singleton<CameraController>
{
    private Vector3 _offset = new Vector3(0f, 5f, -13f);

    [SerializeField]
    private Transform _leftCameraEdge;

    private Transform _rightCameraEdge;
    
    private Vector3 _offsettedPosition;

    private Transform _player;

    private bool _disabled;

    public Camera Camera { get; private set; }

    public Transform LeftCameraEdge => _leftCameraEdge;

    public Transform RightCameraEdge => _rightCameraEdge;

    public Vector3 Offset => _offset;

    private void OnEnable()
    {
        CinematicCameraMove.OnStart += CinematicCameraMoveOnStart;

        CinematicCameraMove.OnEnd += CinematicCameraMoveOnEnd;
    }

    private void OnDisable()
    {
        CinematicCameraMove.OnStart -= CinematicCameraMoveOnStart;

        CinematicCameraMove.OnEnd -= CinematicCameraMoveOnEnd;
    }

    protected override void Awake()
    {
        base.Awake();

        Camera = Camera.main;
    }

    private void CinematicCameraMoveOnStart()
    {
        _disabled = true;
    }

    private void CinematicCameraMoveOnEnd()
    {
        _disabled = false;
    }

    private void Start()
    {
        _player = Singleton<PlayerMove>.Instance.transform;

        // The right edge is the Goal's transform, so the camera never scrolls horizontally past
        // the goal.
        _rightCameraEdge = Singleton<Goal>.Instance.transform;
    }

    private void LateUpdate()
    {
        if (_disabled)
        {
            return;
        }

        // Only x is clamped. With offset x 0, player x 2 and left edge x 5, the camera's x becomes
        // 5, while y and z always follow the player at +5 and -13.
        _offsettedPosition = new Vector3(
            Mathf.Clamp(_player.position.x + _offset.x, _leftCameraEdge.position.x, _rightCameraEdge.position.x),
            _player.position.y + _offset.y,
            _player.position.z + _offset.z);

        transform.position = _offsettedPosition;
    }
}
