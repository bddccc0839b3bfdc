/*
 * Shows boss-fight dialogue as a series of HUD popups. Start builds one hidden popup per intro and
 * outro line, with its icon and localized text. The intro plays when the cinematic intro event
 * fires, and the outro plays when the boss reaches zero health. Both use the same cursor:
 * _currentInstantiatedDialogueLines and _currentDialogueLineIndex. Each next click hides the
 * current popup and shows the next one. A click on the last line enables the boss AI, if a boss
 * exists, and raises OnDialogueEnd.
 */
using System;
using System.Collections;
using UnityEngine;
using SmartLocalization;

public class DialogueManager : MonoBehaviour
{
    [SerializeField] private DialogueLine[] _dialogueIntroLines;
    [SerializeField] private DialogueLine[] _dialogueOutroLines;

    /// <summary>
    /// Points at either the intro or the outro array. Next clicks index into whichever array this
    /// holds.
    /// </summary>
    private GameObject[] _currentInstantiatedDialogueLines;

    private GameObject[] _instantiatedDialogueIntroLines;
    private GameObject[] _instantiatedDialogueOutroLines;

    private int _currentDialogueLineIndex;

    public static event Action OnDialogueStart;
    public static event Action OnDialogueEnd;

    private bool _nextButtonDisabled = false;

    private void Start()
    {
        // The instance arrays match the serialized arrays in length, so index j refers to the same
        // line in both.
        _instantiatedDialogueIntroLines = new GameObject[_dialogueIntroLines.Length];
        _instantiatedDialogueOutroLines = new GameObject[_dialogueOutroLines.Length];

        for (int j = 0; j < _dialogueIntroLines.Length; j++)
        {
            _instantiatedDialogueIntroLines[j] = Instantiate(_dialogueIntroLines[j].DialogueLinePrefab);

            Transform popupTransform = _instantiatedDialogueIntroLines[j].transform;
            popupTransform.SetParent(Singleton<HUDUIManager>.Instance.transform, false);
            // Moving the popup to the first sibling places it first in the HUD hierarchy, so later
            // siblings draw over it.
            popupTransform.SetAsFirstSibling();

            var uiInfoPopup = _instantiatedDialogueIntroLines[j].GetComponent<UIInfoPopup>();
            uiInfoPopup.CharacterIcon.sprite = _dialogueIntroLines[j].DialogueCharacterIcon;
            // The localized text is looked up once, at creation time.
            uiInfoPopup.Text.text = LanguageManager.Instance.GetTextValue(_dialogueIntroLines[j].LocalizedKey);

            // All popups start hidden; the sequencing code shows only one at a time.
            _instantiatedDialogueIntroLines[j].SetActive(false);
        }

        for (int j = 0; j < _dialogueOutroLines.Length; j++)
        {
            _instantiatedDialogueOutroLines[j] = Instantiate(_dialogueOutroLines[j].DialogueLinePrefab);

            Transform popupTransform = _instantiatedDialogueOutroLines[j].transform;
            popupTransform.SetParent(Singleton<HUDUIManager>.Instance.transform, false);
            popupTransform.SetAsFirstSibling();

            var uiInfoPopup = _instantiatedDialogueOutroLines[j].GetComponent<UIInfoPopup>();
            uiInfoPopup.CharacterIcon.sprite = _dialogueOutroLines[j].DialogueCharacterIcon;
            uiInfoPopup.Text.text = LanguageManager.Instance.GetTextValue(_dialogueOutroLines[j].LocalizedKey);

            _instantiatedDialogueOutroLines[j].SetActive(false);
        }
    }

    private void OnEnable()
    {
        CinematicCameraMove.OnIntroAnimation += OnIntroAnimation;
        HUDUIManager.OnDialogueNextClick += OnDialogueNextClick;

        BossAI.OnZeroHealth += BossAIOnZeroHealth;
    }

    private void OnDisable()
    {
        CinematicCameraMove.OnIntroAnimation -= OnIntroAnimation;
        HUDUIManager.OnDialogueNextClick -= OnDialogueNextClick;

        BossAI.OnZeroHealth -= BossAIOnZeroHealth;
    }

    private void BossAIOnZeroHealth()
    {
        // For 0.5 seconds after the boss reaches zero health, next clicks are ignored.
        StartCoroutine(BossAIOnZeroHealthDelay());

        // With no outro lines, OnDialogueEnd is raised without a matching OnDialogueStart.
        if (_instantiatedDialogueOutroLines.Length > 0)
        {
            _currentInstantiatedDialogueLines = _instantiatedDialogueOutroLines;

            OnDialogueStart?.Invoke();

            _currentDialogueLineIndex = 0;
            _currentInstantiatedDialogueLines[_currentDialogueLineIndex].SetActive(true);
        }
        else
        {
            OnDialogueEnd?.Invoke();
        }
    }

    private IEnumerator BossAIOnZeroHealthDelay()
    {
        _nextButtonDisabled = true;

        yield return new WaitForSeconds(0.5f);

        _nextButtonDisabled = false;
    }

    private void OnDialogueNextClick()
    {
        if (_nextButtonDisabled)
        {
            return;
        }

        // The current line is hidden before the code decides whether to advance or finish.
        _currentInstantiatedDialogueLines[_currentDialogueLineIndex].SetActive(false);

        if (_currentDialogueLineIndex == _currentInstantiatedDialogueLines.Length - 1)
        {
            if (Singleton<BossAI>.Instance != null)
            {
                Singleton<BossAI>.Instance.enabled = true;
            }
            OnDialogueEnd?.Invoke();
        }
        else
        {
            _currentDialogueLineIndex++;
            _currentInstantiatedDialogueLines[_currentDialogueLineIndex].SetActive(true);
        }
    }

    private void OnIntroAnimation()
    {
        _currentInstantiatedDialogueLines = _instantiatedDialogueIntroLines;

        OnDialogueStart?.Invoke();

        if (_currentInstantiatedDialogueLines.Length > 0)
        {
            _currentDialogueLineIndex = 0;
            _currentInstantiatedDialogueLines[_currentDialogueLineIndex].SetActive(true);
        }
        else
        {
            // With no intro lines, the boss AI is enabled at once. OnDialogueStart has already
            // fired, so start and end still come as a pair.
            Singleton<BossAI>.Instance.enabled = true;
            OnDialogueEnd?.Invoke();
        }
    }
}

/// <summary>
/// Inspector data for one dialogue line: the popup prefab to instantiate, the speaker icon, and the
/// key passed to LanguageManager for the text. All three are exposed read-only.
/// </summary>
[Serializable]
public class DialogueLine
{
    [SerializeField] private GameObject _dialogueLinePrefab;
    [SerializeField] private Sprite _dialogueCharacterIcon;
    [SerializeField] private string _localizedKey;

    public GameObject DialogueLinePrefab
    {
        get => _dialogueLinePrefab;
    }

    public Sprite DialogueCharacterIcon
    {
        get => _dialogueCharacterIcon;
    }

    public string LocalizedKey
    {
        get => _localizedKey;
    }
}
