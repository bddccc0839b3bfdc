using System.Linq;

using UnityEngine;

public class EnableMoveToPointsOnTrigger : MonoBehaviour
{
    [SerializeField]
    MoveToPoints[] _moveToPoints;

    [SerializeField]
    Material _activatedMaterial;

    [SerializeField]
    bool _once;

    /// <summary>
    /// Set only when _once is true and at least one MoveToPoints got enabled; after that, trigger
    /// entries are ignored.
    /// </summary>
    bool _disabled;

    MeshRenderer _meshRenderer;
    AudioSource _audioSource;

    private void Awake()
    {
        // Either component may be missing; a null one just skips the material swap or the sound.
        _meshRenderer = GetComponent<MeshRenderer>();
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnTriggerEnter()
    {
        if (_disabled)
            return;

        if (_audioSource != null)
        {
            _audioSource.Play();
        }

        // Only disabled MoveToPoints are taken, so if all are already enabled, the material and
        // the _once latch stay unchanged, though the sound still plays.
        foreach (var moveToPoint in _moveToPoints.Where(moveToPoint => !moveToPoint.enabled))
        {
            if (_activatedMaterial != null && _meshRenderer != null)
            {
                _meshRenderer.material = _activatedMaterial;
            }

            moveToPoint.enabled = true;

            if (_once)
            {
                _disabled = true;
            }
        }
    }
}
