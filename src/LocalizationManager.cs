/*
 * Chooses the game language at startup and switches it on request. Awake loads the code saved
 * under "Language", falling back to one derived from the system language. Each Set method loads
 * its language, saves the code LanguageManager reports as loaded, and raises OnLanguageChange.
 */
using SmartLocalization;

using System;

using UnityEngine;
using UnityEngine.UI;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// Raised only by the Set methods, not by the startup choice made in Awake.
    /// </summary>
    public static event Action OnLanguageChange;

    private string _playerPrefsLanguageKey = "Language";

    /// <summary>
    /// Russian, Belarusian and Ukrainian give ru, Czech gives cs, and any other system language
    /// gives en.
    /// </summary>
    string GetLanguageCode(string str)
    {
        switch (str)
        {
            case "Russian":
            case "Belarusian":
            case "Ukrainian":
                return Languages.ru.ToString();
            case "Czech":
                return Languages.cs.ToString();
            default:
                return Languages.en.ToString();
        }
    }

    private void Awake()
    {
        LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetString(_playerPrefsLanguageKey, GetLanguageCode(Application.systemLanguage.ToString())));
    }

    public void SetRuLanguage()
    {
        LanguageManager.Instance.ChangeLanguage(Languages.ru.ToString());

        // Saves the culture actually loaded rather than the requested code, so the next Awake
        // restores whatever LanguageManager accepted.
        PlayerPrefs.SetString(_playerPrefsLanguageKey, LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

        if (OnLanguageChange != null)
        {
            OnLanguageChange();
        }
    }

    public void SetEnLanguage()
    {
        LanguageManager.Instance.ChangeLanguage(Languages.en.ToString());

        PlayerPrefs.SetString(_playerPrefsLanguageKey, LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

        if (OnLanguageChange != null)
        {
            OnLanguageChange();
        }
    }

    public void SetCsLanguage()
    {
        LanguageManager.Instance.ChangeLanguage(Languages.cs.ToString());

        PlayerPrefs.SetString(_playerPrefsLanguageKey, LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);

        if (OnLanguageChange != null)
        {
            OnLanguageChange();
        }
    }
}
