/*
 * Keeps a UI Text filled with the LanguageManager string for localizedKey. Start subscribes to
 * language changes and fills the text at once; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;

        public string localizedKey = "INSERT_KEY_HERE";

        // Use this for initialization
        void Start()
        {
            textObject = GetComponent<Text>();

            var languageManager = LanguageManager.Instance;
            languageManager.OnChangeLanguage += OnChangeLanguage;

            OnChangeLanguage(languageManager);
        }

        private void OnDestroy()
        {
            if (LanguageManager.HasInstance)
            {
                // Unsubscribing stops the manager from calling into this component after it has
                // been destroyed.
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
            }
        }

        void OnChangeLanguage(LanguageManager languageManager)
        {
            // Reads through LanguageManager.Instance rather than the passed argument; in the call
            // from Start, both are the same manager.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }

    }
}
