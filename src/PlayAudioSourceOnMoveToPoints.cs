/*
 * Plays an inspector-assigned AudioSource when an assigned MoveToPoints reports moving to the
 * waypoint whose index equals _waypointIndexTrigger. Every other waypoint index is ignored, so the
 * sound plays once per pass.
 */
using UnityEngine;

public class PlayAudioSourceOnMoveToPoints : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;

    [SerializeField]
    private MoveToPoints _moveToPoints;

    [SerializeField]
    private int _waypointIndexTrigger;

    private void OnEnable()
    {
        _moveToPoints.OnMoveToWaypoint += OnMoveToWaypoint;
    }

    private void OnDisable()
    {
        _moveToPoints.OnMoveToWaypoint -= OnMoveToWaypoint;
    }

    private void OnMoveToWaypoint(int i)
    {
        if (i == _waypointIndexTrigger)
            _audioSource.Play();
    }
}
