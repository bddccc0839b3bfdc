/*
 * Keeps the start screen's character name label localized and turns the previous and next buttons
 * into a static OnPlayerMeshChange event. The label is rebuilt from a key like character_name.2 in
 * two cases: when a player mesh finishes loading, using the loaded index, and when the language
 * changes, using the currently selected index.
 */
using System;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIStartScreen : MonoBehaviour
{
    public enum PlayerMeshChange
    {
        Previous,
        Next
    }
    
    [SerializeField] private Text _characterNameText;

    private const string CharacterNameLocalizedFormat = "character_name.{0}";

    /// <summary>
    /// Static, so listeners subscribe without a reference to this screen. Raising it with no
    /// subscribers does nothing because of the null checks below.
    /// </summary>
    public static event Action<UIStartScreenChangePlayerMeshArgs> OnPlayerMeshChange;
    
    private void OnEnable()
    {
        PlayerMeshManager.OnPlayerMeshLoaded += OnPlayerMeshLoaded;
    }
    
    private void OnDisable()
    {
        PlayerMeshManager.OnPlayerMeshLoaded -= OnPlayerMeshLoaded;
    }
    
    private void Start()
    {
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;
    }

    private void OnDestroy()
    {
        // Skips unsubscribing when LanguageManager has no instance, so teardown does not go
        // through LanguageManager.Instance then.
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }
    
    private void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        _characterNameText.text = LanguageManager.Instance.GetTextValue(string.Format(CharacterNameLocalizedFormat, PlayerMeshManager.Instance.SelectedPlayerMeshIndex));
    }

    private void OnPlayerMeshLoaded(PlayerMeshLoadedArgs playerMeshLoadedArgs)
    {
        _characterNameText.text = LanguageManager.Instance.GetTextValue(string.Format(CharacterNameLocalizedFormat, playerMeshLoadedArgs.Index));
    }

    public void PreviousPlayerMesh()
    {
        if (OnPlayerMeshChange != null)
        {
            OnPlayerMeshChange(new UIStartScreenChangePlayerMeshArgs(PlayerMeshChange.Previous));
        }
    }

    public void NextPlayerMesh()
    {
        if (OnPlayerMeshChange != null)
        {
            OnPlayerMeshChange(new UIStartScreenChangePlayerMeshArgs(PlayerMeshChange.Next));
        }
    }
}
