/*
 * Decides at scene start which tutorial objects are visible by comparing saved PlayerPrefs
 * integers against per-entry target values. It can optionally wipe all saved prefs first.
 */
using UnityEngine;

public class ActivateLevelTutorials : MonoBehaviour
{
    public TutorActivatedController[] TutorActivatedControllers;
    public bool NeedDeleteAllKey;
    private void Start()
    {
        // The wipe runs before the loop, so every lookup then falls back to 0, and only entries
        // whose needed value is 0 get shown.
        if (NeedDeleteAllKey)
            PlayerPrefs.DeleteAll();
        for (int i = 0; i < TutorActivatedControllers.Length; i++)
        {
            // A missing key reads as 0. Each entry's object is set active or inactive explicitly,
            // so scene defaults are always overridden.
            int check = PlayerPrefs.GetInt(TutorActivatedControllers[i].prefToCheck, 0);
            if (check == TutorActivatedControllers[i].neededValueToActivate)
                TutorActivatedControllers[i].GO.SetActive(true);
            else
                TutorActivatedControllers[i].GO.SetActive(false);
        }
    }
}

/// <summary>
/// Inspector-editable row pairing a PlayerPrefs key and the value that key must hold with the
/// object to toggle.
/// </summary>
[System.Serializable]
public class TutorActivatedController
{
    public string prefToCheck;
    public int neededValueToActivate;
    public GameObject GO;
}
