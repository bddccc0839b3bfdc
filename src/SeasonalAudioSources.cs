/*
 * Hands the AudioSources found on _stepsContainer to the shared level clip references at Start,
 * and stops this object's own audio when the goal trigger fires.
 */
using UnityEngine;

public class SeasonalAudioSources : MonoBehaviour
{
    [SerializeField]
    private Transform _stepsContainer;

    private AudioSource _audioSource;

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable ties the reaction to the object being
        // enabled.
        Goal.OnGoalTriggerEnter += OnGoalTriggerEnter;
    }

    private void OnDisable()
    {
        Goal.OnGoalTriggerEnter -= OnGoalTriggerEnter;
    }

    private void Start()
    {
        Singleton<LevelCommonAudioClipsReferences>.Instance.StepAudioSources = _stepsContainer.GetComponents<AudioSource>();
    }

    private void OnGoalTriggerEnter()
    {
        _audioSource.Stop();
    }
}
