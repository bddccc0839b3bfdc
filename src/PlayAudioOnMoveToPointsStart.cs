/*
 * Plays this object's AudioSource each time the MoveToPoints on the same object raises OnStart.
 * Both components are fetched in Awake, before OnEnable subscribes, so both must be on this
 * object.
 */
using UnityEngine;

public class PlayAudioOnMoveToPointsStart : MonoBehaviour
{
    private AudioSource _audioSource;

    private MoveToPoints _moveToPoints;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();

        _moveToPoints = GetComponent<MoveToPoints>();
    }

    private void OnEnable()
    {
        _moveToPoints.OnStart += MoveToPointsOnStart;
    }

    private void OnDisable()
    {
        _moveToPoints.OnStart -= MoveToPointsOnStart;
    }

    private void MoveToPointsOnStart()
    {
        _audioSource.Play();
    }
}
