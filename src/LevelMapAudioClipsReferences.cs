/*
 * Plays the level map's click sound through an AudioSource assigned in the Inspector.
 */
using UnityEngine;

public class LevelMapAudioClipsReferences : Singleton<LevelMapAudioClipsReferences>
{

    [SerializeField]
    private AudioSource _click;

    #region Click methods

    public void ClickPlay()
    {
        _click.Play();
    }

    #endregion
}
