/*
 * Drives the daily quests panel. Init writes each quest row's localized name and progress from
 * DailyQuestsManager, and runs again on language change and after rewards. When all quests
 * complete, the take button becomes interactable and its highlight image pulses until the reward
 * is taken, which stops the pulse and disables the button.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyQuests : MonoBehaviour
{
    [SerializeField]
    private GameObject _dailyQuestIconAnimated;
    [SerializeField]
    private GameObject _dailyQuestIconIdle;

    [SerializeField]
    private Image _activeButtonImage;
    [SerializeField]
    private Button _takeButton;

    [SerializeField]
    private UIDailyQuest[] _uiDailyQuests;

    private const string CountTextFormat = "{0}/{1}";

    private Color _activeColor = Color.white;
    private Color _inactiveColor = new Color(1, 1, 1, 0);
    [SerializeField]
    private Color _doneActiveColor;
    [SerializeField]
    private Color _doneInactiveColor;

    private Coroutine _animateButtonCoroutine;

    private const float _animateButtonTime = 0.5f;

    private void OnEnable()
    {
        DailyQuestsManager.OnDailyQuestsCompleted += OnDailyQuestsCompleted;
        DailyQuestsManager.OnDailyQuestsRewarded += OnDailyQuestsRewarded;
    }

    private void OnDisable()
    {
        DailyQuestsManager.OnDailyQuestsCompleted -= OnDailyQuestsCompleted;
        DailyQuestsManager.OnDailyQuestsRewarded -= OnDailyQuestsRewarded;
    }

    /// <summary>
    /// The language listener is attached in Start and removed in OnDestroy, so unlike the quest
    /// events it stays attached while the component is disabled.
    /// </summary>
    private void Start()
    {
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;

        Init();
    }

    private void OnDestroy()
    {
        // HasInstance keeps teardown from reaching the manager when it no longer exists.
        if(LanguageManager.HasInstance) LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
    }

    private void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        Init();
    }

    /// <summary>
    /// Row i of the UI is paired with DailyQuests[i] by index, so DailyQuests needs at least as
    /// many entries as _uiDailyQuests; goal counts are looked up by the quest type's enum value.
    /// </summary>
    private void Init()
    {
        for (var i = 0; i < _uiDailyQuests.Length; i++)
        {
            _uiDailyQuests[i].DescriptionText.text = DailyQuestsManager.Instance
                .DailyQuestNameLocalized(DailyQuestsManager.Instance.DailyQuests[i].DailyQuestType);

            var currentCount = DailyQuestsManager.Instance.DailyQuests[i].CurrentCount;

            var goalCount = DailyQuestsManager.DailyQuestGoalCounts[
                (int)DailyQuestsManager.Instance.DailyQuests[i].DailyQuestType];

            // There are three cases. A reached goal shows the done mark in the done-active color.
            // An unreached goal above one shows progress, e.g. current 3 and goal 5 give "3/5". An
            // unreached goal of one shows the done mark in the done-inactive color instead of a
            // count.
            if (currentCount >= goalCount)
            {
                _uiDailyQuests[i].Done.GetComponent<Text>().color = _doneActiveColor;

                _uiDailyQuests[i].Done.SetActive(true);

                _uiDailyQuests[i].CountText.gameObject.SetActive(false);
            }
            else if (goalCount > 1)
            {
                _uiDailyQuests[i].CountText.text = string.Format(CountTextFormat, currentCount, goalCount);

                _uiDailyQuests[i].CountText.gameObject.SetActive(true);
                _uiDailyQuests[i].Done.SetActive(false);
            }
            else
            {
                _uiDailyQuests[i].CountText.gameObject.SetActive(false);

                _uiDailyQuests[i].Done.GetComponent<Text>().color = _doneInactiveColor;

                _uiDailyQuests[i].Done.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fades the alpha from 0 to 1, or back, over half a second, then assigns the target color
    /// again after the loop; the RGB is always forced to white.
    /// </summary>
    private IEnumerator Toggle(Image image, bool visible)
    {
        float elapsedTime = 0;

        var aFrom = visible ? 0 : 1;
        var aTo = visible ? 1 : 0;

        var from = new Color(1, 1, 1, aFrom);
        var to = new Color(1, 1, 1, aTo);

        while(elapsedTime < _animateButtonTime)
        {
            elapsedTime += Time.deltaTime;

            image.color = Color.Lerp(from, to, elapsedTime / _animateButtonTime);

            yield return null;
        }

        image.color = to;
    }

    /// <summary>
    /// Never ends on its own: each cycle is one fade in and one fade out, about a second in all,
    /// until StopCoroutine is called on it.
    /// </summary>
    private IEnumerator AnimateButton()
    {
        while(true)
        {
            yield return Toggle(_activeButtonImage, true);

            yield return Toggle(_activeButtonImage, false);
        }
    }

    private void OnDailyQuestsCompleted()
    {
        // Stops a pulse left over from an earlier completion, so only one loop drives the image.
        if (_animateButtonCoroutine != null)
        {
            StopCoroutine(_animateButtonCoroutine);
        }

        _dailyQuestIconAnimated.SetActive(true);
        _dailyQuestIconIdle.SetActive(false);

        _animateButtonCoroutine = StartCoroutine(AnimateButton());

        _activeButtonImage.color = _activeColor;

        _takeButton.interactable = true;
    }

    /// <summary>
    /// Turns the highlight off and swaps the animated icon back to idle, then reruns Init so the
    /// rows show the manager's current progress.
    /// </summary>
    private void OnDailyQuestsRewarded()
    {
        StopCoroutine(_animateButtonCoroutine);

        _dailyQuestIconAnimated.SetActive(false);
        _dailyQuestIconIdle.SetActive(true);

        _animateButtonCoroutine = null;

        _activeButtonImage.color = new Color(1, 1, 1, 0);
        _activeButtonImage.color = _inactiveColor;

        _takeButton.interactable = false;

        Init();
    }
}

/// <summary>
/// Serializable row of inspector references for one quest (name text, count text and done mark),
/// exposed read-only.
/// </summary>
[System.Serializable]
public class UIDailyQuest
{
    [SerializeField]
    private Text _descriptionText;
    [SerializeField]
    private Text _countText;
    [SerializeField]
    private GameObject _done;

    public Text DescriptionText
    {
        get { return _descriptionText; }
    }

    public Text CountText
    {
        get { return _countText; }
    }

    public GameObject Done
    {
        get { return _done; }
    }
}
