/*
 * Spins this object around its z axis by a full or half turn over _spinTime seconds, then pauses
 * for _delayTime and spins again, for as long as the component runs. Start launches the first
 * Rotate coroutine, and each Rotate starts its successor. The optional AudioSource plays only
 * while a spin is in progress.
 */
using System.Collections;
using UnityEngine;

public class RotateClockwise : MonoBehaviour
{
    private enum RotateDirection
    {
        Clockwise,
        CounterClockwise
    }

    private enum SpinType
    {
        FullSpin,
        HalfSpin
    }

    private AudioSource _audioSource;

    [SerializeField]
    private SpinType _spinType;

    [SerializeField]
    private RotateDirection _rotateDirection;

    [SerializeField]
    private float _spinTime = 2f;

    [SerializeField]
    private float _delayTime = 1f;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void Start()
    {
        StartCoroutine(Rotate(_spinTime));
    }

    private IEnumerator Rotate(float duration)
    {
        if (_audioSource != null)
            _audioSource.Play();

        // The chosen direction only sets the sign: Clockwise turns by negative degrees.
        float fullSpinRotation = _rotateDirection == RotateDirection.Clockwise ? -360f : 360f;
        float halfSpinRotation = _rotateDirection == RotateDirection.Clockwise ? -180f : 180f;
        float startRotation = transform.eulerAngles.z;
        // For example, starting at 90 with a clockwise full spin gives an end of 90 - 360 = -270.
        float endRotation = _spinType == SpinType.FullSpin ? (startRotation + fullSpinRotation) : (startRotation + halfSpinRotation);

        float t = 0.0f;

        while (t < duration)
        {
            t += Time.deltaTime;
            // On the last frame t / duration can exceed 1, and Lerp clamps it so the spin lands on
            // endRotation. The % keeps the angle between -360 and 360. In the 90 to -270 example,
            // halfway gives -90.
            float zRotation = Mathf.Lerp(startRotation, endRotation, t / duration) % 360.0f;

            transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zRotation);

            yield return null;
        }

        if (_audioSource != null)
            _audioSource.Stop();

        yield return new WaitForSeconds(_delayTime);
        // A new coroutine is started for each cycle instead of looping inside this one.
        StartCoroutine(Rotate(_spinTime));
    }
}
