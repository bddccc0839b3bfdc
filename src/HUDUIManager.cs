/*
 * Drives the in-level HUD by reacting to static game events and to UI button calls. OnEnable
 * subscribes to those events and OnDisable removes the same handlers, so a disabled or destroyed
 * HUD is no longer called. Coin, rune and kill counters are redrawn as "current/goal" text, and
 * their icons are given a zoom trigger. Pause and death popups freeze play by setting
 * Time.timeScale to 0 and resume it at 1; Update's pause key relies on that pair of values. An
 * enemy health bar appears on damage and hides after a timeout that restarts with each hit.
 */
using System.Collections;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HUDUIManager : Singleton<HUDUIManager>
{
    public static event System.Action OnRespawnRunesClick;
    public static event System.Action OnDialogueNextClick;

    /// <summary>
    /// Handle of the running hide timer, kept so that a new hit can stop it and start a fresh one.
    /// </summary>
    private Coroutine _enemyDealDamageTimeoutCoroutine;

    [SerializeField] private GameObject _currentEnemyHealthBar;

    private Slider _currentEnemyHealthBarSlider;

    [SerializeField] private Text _collectedCoinsText;

    [SerializeField] private Text _collectedRunesText;

    [SerializeField] public GameObject _pausePopup;

    [SerializeField] private Text _killCounterText;

    [SerializeField] private GameObject _diedPopup;

    [SerializeField] private Text _diedPopupText;

    [SerializeField] private GameObject _diedPopupBeforeCheckpoint;

    [SerializeField] private GameObject _diedPopupAfterCheckpoint;

    [SerializeField] private Text _respawnRunesText;

    [SerializeField] private Button _respawnRunesButton;

    [SerializeField] private Text _pauseTitle;

    /// <summary>
    /// Gameplay HUD group that is hidden while a popup, dialogue, cinematic or level enter/finish
    /// is active, and shown again afterwards.
    /// </summary>
    [SerializeField] private GameObject _toggleOnPause;

    [SerializeField] private GameObject _dialogueNextButton;

    [SerializeField] private Animator _runeIconAnimator;
    [SerializeField] private Animator _enemiesKilledIconAnimator;
    [SerializeField] private Animator _coinIconAnimator;
    [SerializeField] private Animator _heartHalvesWrapAnimator;

    private const string ZoomAnimationKeyName = "zoom";
    /// <summary>
    /// Hash of "zoom" filled in Awake, shared by all four icon animators so the string is not
    /// hashed on every trigger.
    /// </summary>
    private int _zoomAnimationKeyId;

    private const string LevelTitleLocalizedKey = "level.level_title";

    private const string _collectedCoinsTextFormat = "{0}/{1}";
    private const string _collectedRunesTextFormat = "{0}/{1}";

    /// <summary>
    /// Seconds the enemy health bar stays visible after the last hit before it hides.
    /// </summary>
    private float _enemyDealDamageTimeout = 5f;

    /// <summary>
    /// Number of death messages; keys run from "level.you_died_text.0" to "level.you_died_text.9".
    /// </summary>
    private const int YouDiedTextCount = 10;
    private const string YouDiedTextLocalizedKeyFormat = "level.you_died_text.{0}";

    private void OnEnable()
    {
        DealDamage.OnEnemyTakeDamage += OnEnemyTakeDamage;
        Health.OnEnemyImpact += OnEnemyImpact;
        Health.OnPlayerDeath += DiedPopup;
        Inventory.OnCoinAmountUpdated += UpdateCollectedCoinsText;
        Inventory.OnRuneAmountUpdated += UpdateCollectedRunesText;
        CinematicCameraMove.OnStart += DisableUI;
        PlayerMove.OnLevelEnterStart += DisableUI;
        PlayerMove.OnLevelEnterEnd += EnableUI;
        PlayerMove.OnLevelFinishStart += DisableUI;
        Health.OnPlayerZeroHealth += DisableUI;
        UnityAdsManager.OnRespawnAdShown += OnRespawnAdShown;
        Checkpoint.OnCheckpointEnter += OnCheckpointEnter;
        Inventory.OnRespawnedRunes += OnRespawnedRunes;
        DialogueManager.OnDialogueStart += OnDialogueStart;
        DialogueManager.OnDialogueEnd += OnDialogueEnd;
        Chest.OnRuneCollected += OnRuneCollected;
        LevelManager.OnEnemiesKilledCountUpdated += OnEnemiesKilledCountUpdated;
        UIHealth.OnHeartsHalvesUpdated += OnHeartsHalvesUpdated;
        Inventory.OnRespawnCostChanged += OnRespawnCostChanged;
    }

    private void OnDisable()
    {
        DealDamage.OnEnemyTakeDamage -= OnEnemyTakeDamage;
        Health.OnEnemyImpact -= OnEnemyImpact;
        Health.OnPlayerDeath -= DiedPopup;
        Inventory.OnCoinAmountUpdated -= UpdateCollectedCoinsText;
        Inventory.OnRuneAmountUpdated -= UpdateCollectedRunesText;
        CinematicCameraMove.OnStart -= DisableUI;
        PlayerMove.OnLevelEnterStart -= DisableUI;
        PlayerMove.OnLevelEnterEnd -= EnableUI;
        PlayerMove.OnLevelFinishStart -= DisableUI;
        Health.OnPlayerZeroHealth -= DisableUI;
        UnityAdsManager.OnRespawnAdShown -= OnRespawnAdShown;
        Checkpoint.OnCheckpointEnter -= OnCheckpointEnter;
        Inventory.OnRespawnedRunes -= OnRespawnedRunes;
        DialogueManager.OnDialogueStart -= OnDialogueStart;
        DialogueManager.OnDialogueEnd -= OnDialogueEnd;
        Chest.OnRuneCollected -= OnRuneCollected;
        LevelManager.OnEnemiesKilledCountUpdated -= OnEnemiesKilledCountUpdated;
        UIHealth.OnHeartsHalvesUpdated -= OnHeartsHalvesUpdated;
        Inventory.OnRespawnCostChanged -= OnRespawnCostChanged;
    }

    private void OnRespawnCostChanged(RespawnCostChangedArgs respawnCostChangedArgs)
    {
        // Each respawn costs the one rune that Start checks for, so the runes left are checked again.
        SetRespawnRunesButtonAvailability(1);
    }

    private void OnHeartsHalvesUpdated()
    {
        _heartHalvesWrapAnimator.SetTrigger(_zoomAnimationKeyId);
    }

    private void OnEnemiesKilledCountUpdated(EnemiesKilledCountUpdatedArgs enemiesKilledCountUpdatedArgs)
    {
        _enemiesKilledIconAnimator.SetTrigger(_zoomAnimationKeyId);
        // For example, a count of 3 with a kill goal of 10 for the current level id shows "3/10".
        _killCounterText.text = string.Format("{0}/{1}", enemiesKilledCountUpdatedArgs.Count, LevelManager.KillGoals[Goal.Instance.CurrentLevelId]);
    }

    private void OnRuneCollected()
    {
        _runeIconAnimator.SetTrigger(_zoomAnimationKeyId);
    }

    private void OnDialogueStart()
    {
        DisableUI();
        _dialogueNextButton.SetActive(true);
    }

    private void OnDialogueEnd()
    {
        EnableUI();
        _dialogueNextButton.SetActive(false);
    }

    private void OnCheckpointEnter()
    {
        // The death popup starts in its before-checkpoint form (see Start) and switches for good
        // once any checkpoint is entered.
        _diedPopupAfterCheckpoint.SetActive(true);
        _diedPopupBeforeCheckpoint.SetActive(false);
    }

    private void OnRespawnAdShown()
    {
        DiedPopupClose();
    }

    private void OnRespawnedRunes()
    {
        DiedPopupClose();
    }

    public void DialogueNextClick()
    {
        if (OnDialogueNextClick != null)
        {
            OnDialogueNextClick();
        }
    }

    public void RespawnRunes()
    {
        // Time is resumed before the event is raised, so subscribers and the delayed close in
        // TEMPRespawn run with normal time.
        Time.timeScale = 1;

        var eventName = "continue";
        var eventParams = new System.Collections.Generic.Dictionary<string, object>
        {
            { "continue_type", "rune" },
            { "level", Goal.Instance.CurrentLevelId + 1 },
        };

        Analytics.CustomEvent(eventName, eventParams);

        if (OnRespawnRunesClick != null)
        {
            OnRespawnRunesClick();
        }
    }

    public void PausePopup()
    {
        Cursor.visible = true;
        System.GC.Collect();
        // Stops time-scaled updates; Update reads timeScale 0 together with an active pause popup
        // to recognise the paused state.
        Time.timeScale = 0;
        _pausePopup.SetActive(true);
        _toggleOnPause.SetActive(false);
    }

    public void PausePopupClose()
    {
        Cursor.visible = false;
        System.GC.Collect();
        Time.timeScale = 1;
        _pausePopup.SetActive(false);
        // Mixer volumes are saved every time the pause popup closes.
        SoundManager.Instance.SaveMixerVolumes();
        _toggleOnPause.SetActive(true);
    }

    private void DiedPopup()
    {
        Cursor.visible = true;
        Time.timeScale = 0;
        // Random.Range with int arguments excludes the upper bound, so the index is 0 to 9.
        _diedPopupText.text = LanguageManager.Instance.GetTextValue(string.Format(YouDiedTextLocalizedKeyFormat, Random.Range(0, YouDiedTextCount)));
        _diedPopup.SetActive(true);
        _toggleOnPause.SetActive(false);
    }

    public void DiedPopupClose()
    {
        Time.timeScale = 1;
        Cursor.visible = false;
        _diedPopup.SetActive(false);
        _toggleOnPause.SetActive(true);
    }

    public void OnRestart()
    {
        // Time is resumed before the energy check, so the game also runs on while the no-energy
        // popup is shown.
        Time.timeScale = 1;
        // With zero or less energy, the no-energy popup is opened in place of the restart, and no
        // analytics event is sent.
        if (EnergyManager.Instance.CurrentEnergy <= 0)
        {
            UIEnergyManager.Instance.ToggleNoEnergyPopup(true);
            return;
        }

        var eventName = "continue";
        var eventParams = new System.Collections.Generic.Dictionary<string, object>
        {
            { "continue_type", "restart" },
            { "level", Goal.Instance.CurrentLevelId + 1 },
        };

        Analytics.CustomEvent(eventName, eventParams);

        LevelManager.Instance.Restart();
    }

    public void OnRespawnAdButton()
    {
        UnityAdsManager.Instance.ShowRespawnAd();
    }

    public void OnNoEnergyPopupAdButton()
    {
        UnityAdsManager.Instance.ShowRefillEnergyAd();
    }

    private void DisableUI()
    {
        _toggleOnPause.SetActive(false);
    }

    private void EnableUI()
    {
        _toggleOnPause.SetActive(true);
    }

    protected override void Awake()
    {
        base.Awake();

        // The slider and the hash are cached here because the damage handlers and Start use them.
        _currentEnemyHealthBarSlider = _currentEnemyHealthBar.GetComponent<Slider>();
        _zoomAnimationKeyId = Animator.StringToHash(ZoomAnimationKeyName);
    }

    private void Start()
    {
        Cursor.visible = false;
        UpdateCollectedCoinsText();
        UpdateCollectedRunesText();
        // Every level starts with the before-checkpoint form of the death popup until
        // OnCheckpointEnter swaps it.
        _diedPopupAfterCheckpoint.SetActive(false);
        _diedPopupBeforeCheckpoint.SetActive(true);
        // Disables the rune respawn button when fewer than one rune is held.
        SetRespawnRunesButtonAvailability(1);
        _pauseTitle.text = string.Format("{0} {1}", LanguageManager.Instance.GetTextValue(LevelTitleLocalizedKey), Goal.Instance.CurrentLevelId + 1);
        // The kill counter starts at zero against the goal of the current level.
        _killCounterText.text = string.Format("0/{0}", LevelManager.KillGoals[Goal.Instance.CurrentLevelId]);
    }

    private void Update()
    {
        // Escape or joystick button 9 toggles pause.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button9))
        {
            // The toggle acts only when time and popup agree. While the death popup is open,
            // timeScale is 0 but the pause popup is inactive, so the key does nothing.
            if (Time.timeScale == 0 && _pausePopup.activeSelf)
            {
                PausePopupClose();
            }
            else if (Time.timeScale == 1 && !_pausePopup.activeSelf)
            {
                PausePopup();
            }
        }
    }

    /// <summary>
    /// This method only ever disables the button. If runes are at or above cost, the current
    /// interactable state is left as it is.
    /// </summary>
    private void SetRespawnRunesButtonAvailability(int cost)
    {
        if (Inventory.Instance.Runes < cost)
        {
            _respawnRunesButton.interactable = false;
        }
    }

    private void OnEnemyImpact(object sender, DealDamageActionArgs e)
    {
        // An impact that leaves the enemy at full health does not show the bar.
        if (e.CurrentHealth == e.MaxHealth)
        {
            return;
        }

        OnEnemyTakeDamageCommon(e);
    }

    private void OnEnemyTakeDamage(object sender, DealDamageActionArgs e)
    {
        if (e.CurrentHealth <= 0)
        {
            _currentEnemyHealthBar.SetActive(false);
            return;
        }

        OnEnemyTakeDamageCommon(e);
    }

    /// <summary>
    /// This shared path is used by both the damage and the impact handlers.
    /// </summary>
    private void OnEnemyTakeDamageCommon(DealDamageActionArgs e)
    {
        if (e.CurrentHealth <= 0)
        {
            _currentEnemyHealthBar.SetActive(false);
            return;
        }

        // The slider range is reset on each hit, so the bar shows the enemy that was hit most
        // recently.
        _currentEnemyHealthBar.SetActive(true);
        _currentEnemyHealthBarSlider.maxValue = e.MaxHealth;
        _currentEnemyHealthBarSlider.value = e.CurrentHealth;

        // The hide timer restarts on each hit. For example, hits at 0s and 3s stop the first
        // timer, and the bar hides at 8s.
        if (_enemyDealDamageTimeoutCoroutine != null)
        {
            StopCoroutine(_enemyDealDamageTimeoutCoroutine);
        }

        _enemyDealDamageTimeoutCoroutine = StartCoroutine(EnemyDealDamageTimeoutCoroutine());
    }

    private IEnumerator EnemyDealDamageTimeoutCoroutine()
    {
        // WaitForSeconds uses scaled time, so this countdown pauses while timeScale is 0.
        yield return new WaitForSeconds(_enemyDealDamageTimeout);

        _currentEnemyHealthBar.SetActive(false);
    }

    private void UpdateCollectedCoinsText()
    {
        // No zoom is triggered for a zero amount, so the first call in Start does not animate when
        // nothing has been collected yet.
        if (Inventory.Instance.CollectedCoinsAmount != 0)
            _coinIconAnimator.SetTrigger(_zoomAnimationKeyId);

        // Produces "collected/goal"; for example, 4 coins against a goal of 20 gives "4/20".
        _collectedCoinsText.text = string.Format(_collectedCoinsTextFormat, Inventory.Instance.CollectedCoinsAmount, LevelManager.CoinsAmountGoal);
    }

    private void UpdateCollectedRunesText()
    {
        _collectedRunesText.text = string.Format(_collectedRunesTextFormat, Inventory.Instance.CollectedRunesAmount, LevelManager.RunesAmountGoal);
    }

    public void ExitOrRestart()
    {
    }

    /// <summary>
    /// Raises the rune respawn event and then closes the death popup half a second later.
    /// </summary>
    public void TEMPRespawn()
    {
        RespawnRunes();
        StartCoroutine(DiedPopupCloseDelayed());
    }

    private IEnumerator DiedPopupCloseDelayed()
    {
        // This scaled-time wait advances only because RespawnRunes has already set timeScale back
        // to 1.
        yield return new WaitForSeconds(0.5f);
        DiedPopupClose();
    }
}
