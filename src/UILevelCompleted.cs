/*
 * Shows the level-completed popup and pauses the game while it is open. The popup lists coin, kill
 * and rune results against their goals, a star for each met goal, and the numbered title. On bonus
 * levels it skips the popup and returns to the level map. The same popup is reused on the level
 * map, where the load button is rebound to load the reached level.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class UILevelCompleted : Singleton<UILevelCompleted>
{
    [SerializeField]
    private bool isBonusLevel;

    [SerializeField]
    private GameObject _levelCompletedPopupWrap;
    [SerializeField]
    private GameObject _coinsStarIcon;
    [SerializeField]
    private GameObject _timeStarIcon;
    [SerializeField]
    private GameObject _runesStarIcon;
    [SerializeField]
    private Text _coinsResultGoalText;
    [SerializeField]
    private Text _timeResultGoalText;
    [SerializeField]
    private Text _runesResultGoalText;
    [SerializeField]
    private Text _coinsResultMultipliedText;
    [SerializeField]
    private Button _loadLevelButton;
    [SerializeField]
    private Text _titleText;
    [SerializeField]
    private Button _menuButton;

    private string _killResultGoalFormat = "{0} / {1}";
    private const string _resultGoalFormat = "{0} / {1}";
    private const string _coinsResultMultipliedFormat = "x{0}: {1}";
    private const string LevelTitleLocalizedKey = "level.level_title";

    private string _defaultTitleText;

    private string nextSceneName;

    public Button MenuButton
    {
        get { return _menuButton; }
    }

    private void OnEnable()
    {
        LevelManager.OnLevelCompleted += ShowPopup;
        LevelMapManager.OnLevelButtonReached += ShowLevelMapManagerPopup;
    }

    private void OnDisable()
    {
        LevelManager.OnLevelCompleted -= ShowPopup;
        LevelMapManager.OnLevelButtonReached -= ShowLevelMapManagerPopup;
    }

    private void Start()
    {
        _levelCompletedPopupWrap.SetActive(false);

        // The title prefix is localized once at Start, so a later language change leaves it as it
        // was first loaded.
        _defaultTitleText = LanguageManager.Instance.GetTextValue(LevelTitleLocalizedKey);
    }

    private void ShowPopup(LevelCompletedActionArgs e)
    {
        // Stored before anything else, so OnNextClick loads this scene whichever path is taken.
        nextSceneName = e.SceneName;

        Time.timeScale = 0;

        // Bonus levels undo the pause just set and leave before touching any popup field.
        if(isBonusLevel)
        {
            Time.timeScale = 1;
            SceneLoadingManager.LoadScene("levelmap");

            return;
        }

        _levelCompletedPopupWrap.SetActive(true);

        _coinsResultGoalText.text = string.Format(_resultGoalFormat, e.CoinsResult, e.CoinsGoal);

        // The coin skill's current level indexes its value list. The multiplied text, when
        // present, reads "x2: 150" for multiplier 2 and 150 collected coins.
        var coinsMultiplier = SkillsManager.Instance.Skills[Skills.Coins]
            .Values[SkillsManager.Instance.Skills[Skills.Coins].CurrentLevel];

        if (_coinsResultMultipliedText != null)
        {
            _coinsResultMultipliedText.text = string.Format(_coinsResultMultipliedFormat, coinsMultiplier,
                                                        Inventory.Instance.CollectedCoinsMultipliedAmount);
        }

        // Despite the field names, the second row compares kills against the kill goal, formatted
        // without decimals.
        _timeResultGoalText.text = string.Format(_killResultGoalFormat, string.Format("{0:N0}", e.KillResult), e.KillGoal);
        _runesResultGoalText.text = string.Format(_resultGoalFormat, e.RunesResult, e.RunesGoal);

        // A star appears when the result meets or exceeds its goal: 12 coins against a goal of 10
        // shows it, and 9 does not.
        _coinsStarIcon.SetActive(e.CoinsResult >= e.CoinsGoal);
        _timeStarIcon.SetActive(e.KillResult >= e.KillGoal);
        _runesStarIcon.SetActive(e.RunesResult >= e.RunesGoal);

        _titleText.text = _defaultTitleText + " " + e.LevelNumber;
    }

    public void OnMenuButtonClick()
    {
        Time.timeScale = 1;

        SceneLoadingManager.LoadScene("levelmap");
    }

    public void OnNextClick()
    {
        Time.timeScale = 1;

        SceneLoadingManager.LoadScene(nextSceneName);
    }

    /// <summary>
    /// Reuses ShowPopup, then undoes its pause and replaces every load button listener with one
    /// that loads this level, so earlier bindings never fire.
    /// </summary>
    private void ShowLevelMapManagerPopup(LevelCompletedActionArgs e)
    {
        ShowPopup(e);
        Time.timeScale = 1;

        _loadLevelButton.onClick.RemoveAllListeners();
        _loadLevelButton.onClick.AddListener(() =>
                                             {
                                                 LevelMapManager.Instance.LoadLevel(e.SceneName);
                                             });
    }
}
