/*
 * Pans the level map camera along its local z axis, driven by keyboard Horizontal input or by
 * left-button mouse drags. The position is clamped to the Inspector-set _HBorder range, and all
 * input is ignored while ggg is active. Start places the camera at LevelMapManager's current map
 * position, clamped to the same range. Inerting eases the camera toward a point offset by the last
 * recorded mouse movement and clamps both axes every frame.
 */
using System.Collections;
using UnityEngine;

public class LevelMapDragCamera : Singleton<LevelMapDragCamera>
{
    [SerializeField]
    private float KeyboardTranslatingSpeed;
    [SerializeField]
    private float MouseTranslatingSpeed;

    [SerializeField]
    private GameObject ggg;

    [System.Serializable]
    private struct MinMaxPosition
    {
        public float min;
        public float max;

        public MinMaxPosition(float Min, float Max)
        {
            this.min = Min;
            this.max = Max;
        }
    }

    private Vector3 _mousePosition, _mousePositionPrev;

    /// <summary>
    /// Min and max are both 61, so the clamp in Inerting fixes local x at 61.
    /// </summary>
    private MinMaxPosition _VBorder = new MinMaxPosition(61f, 61f);
    [SerializeField]
    private MinMaxPosition _HBorder;

    public bool Dragged { get; private set; }

    private float _speed = 200000;

    private Coroutine _inertiaCoroutine;
    private Camera _camera;


    protected override void Awake()
    {
        base.Awake();

        _camera = GetComponent<Camera>();
    }

    private void Start()
    {
        // The clamp keeps a stored position from opening the map past its edges; for example, with
        // bounds 0 to 500, a z of 620 becomes 500.
        var currentMapPosition = Mathf.Clamp(Singleton<LevelMapManager>.Instance.CurrentLevelMapPosition.z, _HBorder.min, _HBorder.max);
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, currentMapPosition);
    }

    private void Update()
    {
        if(!ggg.activeSelf)
        {
        if (Input.GetAxisRaw("Horizontal") != 0f)
        {
            // The step scales with the axis value and the frame time, so at full input the camera
            // pans KeyboardTranslatingSpeed units per second at any frame rate.
            Vector3 vector = transform.localPosition + new Vector3(0f, 0f, KeyboardTranslatingSpeed) * Input.GetAxisRaw("Horizontal") * Time.deltaTime;
            if (vector.z < _HBorder.min)
            {
                vector.z = _HBorder.min;
            }
            if (vector.z > _HBorder.max)
            {
                vector.z = _HBorder.max;
            }

            transform.localPosition = vector;
        }

        if (Input.GetMouseButton(0))
        {
            // Mouse X is the pointer's movement this frame, so holding the button only moves the
            // camera while the mouse moves; the result is clamped as in the keyboard path.
            Vector3 vector = transform.localPosition + new Vector3(0f, 0f, MouseTranslatingSpeed) * Input.GetAxisRaw("Mouse X") * Time.deltaTime;
            if (vector.z < _HBorder.min)
            {
                vector.z = _HBorder.min;
            }
            if (vector.z > _HBorder.max)
            {
                vector.z = _HBorder.max;
            }
            
            transform.localPosition = vector;
        }
        }
    }

    private IEnumerator Inerting()
    {
        var direction = (_mousePosition - _mousePositionPrev).normalized;

        // The squared delta is capped at 100 / 200000 = 0.0005, so after multiplying by _speed the
        // target lies at most 100 units away.
        var distance = Mathf.Clamp((_mousePosition - _mousePositionPrev).sqrMagnitude, 0f, 100f / _speed);

        // Vertical mouse movement shifts local x, and horizontal movement shifts local z in the
        // opposite direction.
        var to = new Vector3(transform.localPosition.x + (direction.y * distance * _speed), transform.localPosition.y,
            transform.localPosition.z + (direction.x * -1f * distance * _speed));

        while (true)
        {
            // Each frame covers Time.deltaTime * 2.5 of the remaining gap, about 4% at 60 frames
            // per second, so the motion slows as it nears the target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, to, Time.deltaTime * 2.5f);

            transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, _VBorder.min, _VBorder.max),transform.localPosition.y,
                Mathf.Clamp(transform.localPosition.z, _HBorder.min, _HBorder.max));

            // With x pinned at 61 both x tests hold, so the loop ends once z reaches either
            // horizontal bound; otherwise it keeps running every frame.
            if((transform.localPosition.x <= _VBorder.min && transform.localPosition.z <= _HBorder.min) ||
                (transform.localPosition.x <= _VBorder.min && transform.localPosition.z >= _HBorder.max) ||
                (transform.localPosition.x >= _VBorder.max && transform.localPosition.z <= _HBorder.min) ||
                (transform.localPosition.x >= _VBorder.max && transform.localPosition.z >= _HBorder.max))
            {
                break;
            }
            
                
            yield return null;
        }

        // Clearing the handle marks that no inertia is running.
        _inertiaCoroutine = null;
        yield break;
    }

    

    
}
