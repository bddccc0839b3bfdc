/*
 * Highlights the currently loaded language among the Russian, English and Czech options, on Start
 * and on every LocalizationManager language change while enabled.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UILanguage : MonoBehaviour
{
    [SerializeField]
    private Color _activeLanguageColor;
    [SerializeField]
    private Color _inactiveLanguageColor;
    [SerializeField]
    private Text _ruLanguageText;
    [SerializeField]
    private Text _enLanguageText;
    [SerializeField]
    private Text _csLanguageText;

    private void OnEnable()
    {
        LocalizationManager.OnLanguageChange += HighlightCurrentLanguageText;
    }

    private void OnDisable()
    {
        LocalizationManager.OnLanguageChange -= HighlightCurrentLanguageText;
    }

    private void Start()
    {
        HighlightCurrentLanguageText();
    }

    /// <summary>
    /// Reads the culture code from LanguageManager; the matching text gets the active color and the
    /// other two get the inactive color. A code other than ru, en or cs leaves all three colors as
    /// they were.
    /// </summary>
    private void HighlightCurrentLanguageText()
    {
        switch (LanguageManager.Instance.CurrentlyLoadedCulture.languageCode)
        {
            case "ru":
                _ruLanguageText.color = _activeLanguageColor;
                _enLanguageText.color = _inactiveLanguageColor;
                _csLanguageText.color = _inactiveLanguageColor;
                break;
            case "en":
                _ruLanguageText.color = _inactiveLanguageColor;
                _enLanguageText.color = _activeLanguageColor;
                _csLanguageText.color = _inactiveLanguageColor;
                break;
            case "cs":
                _ruLanguageText.color = _inactiveLanguageColor;
                _enLanguageText.color = _inactiveLanguageColor;
                _csLanguageText.color = _activeLanguageColor;
                break;
        }
    }
}
