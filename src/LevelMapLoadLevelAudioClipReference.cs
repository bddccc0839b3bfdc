/*
 * Plays the AudioSource on this object whenever LevelMapManager raises OnLoadLevel, and keeps the
 * object alive across scene loads.
 */
using UnityEngine;

public class LevelMapLoadLevelAudioClipReference : Singleton<LevelMapLoadLevelAudioClipReference>
{
    private AudioSource _startGame;

    private void OnEnable()
    {
        LevelMapManager.OnLoadLevel += OnLoadLevel;
    }

    private void OnDisable()
    {
        LevelMapManager.OnLoadLevel -= OnLoadLevel;
    }

    private void OnLoadLevel()
    {
        _startGame.Play();
    }

    protected override void Awake()
    {
        // If an instance is already set, its whole object is destroyed before base.Awake runs.
        if(Singleton<LevelMapLoadLevelAudioClipReference>.Instance != null)
        {
            Destroy(Singleton<LevelMapLoadLevelAudioClipReference>.Instance.gameObject);
        }

        base.Awake();

        _startGame = GetComponent<AudioSource>();

        DontDestroyOnLoad(transform.gameObject);
    }
}
