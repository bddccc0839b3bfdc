/*
 * Switches the main menu between its screens and popups, one at a time. Every screen method first
 * calls Reset, which raises OnReset, hides every panel, turns the 3D weapons camera off and the
 * chest on; the method then enables its own panel and raises its screen event where one exists.
 * Start shows the start screen and may then replace it with the premium screen, Escape either
 * returns to the start screen or opens the exit prompt, and a rune change refreshes the
 * skills-button highlight.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuManager : MonoBehaviour
{
	#region Private Variables

	/// <summary>
	/// PlayerPrefs flag set to 1 by GoPremiumRequest and read and cleared by CheckGoPremium, so a
	/// premium request made elsewhere opens the premium screen on the next Start.
	/// </summary>
	private const string GoPremiumPlayerPrefsKey = "GoPremium";

	[SerializeField]
	private GameObject _startScreen;

	[SerializeField]
	private GameObject _weaponScreen;

	[SerializeField]
	private GameObject _skillsScreen;

	[SerializeField]
	private GameObject _store;

	[SerializeField]
	private GameObject _premium;

	[SerializeField]
	private GameObject _settings;

	[SerializeField]
	private GameObject _language;

	[SerializeField]
	private GameObject _controls;

	[SerializeField]
	private GameObject _developers;

	[SerializeField]
	private GameObject _dailyQuestsPopup;

	[SerializeField]
	private GameObject _achievementsPopup;

	[SerializeField]
	private GameObject _bonusChestReward;

	[SerializeField]
	private GameObject _exit;

	[SerializeField]
	private GameObject _3DWeaponsCamera;

	[SerializeField]
	private Camera _uiCamera;

    [SerializeField]
    private Camera _rtPlayerMeshCamera;

	[SerializeField]
	private GameObject _chest;

	[SerializeField]
	private Button _achievementsButton;

	[SerializeField]
	private GameObject _skillsButtonHighlight;

	#endregion

	#region Public Events

	public static event Action OnReset;

	public static event Action OnStartScreen;

	public static event Action OnSkillsScreen;

	public static event Action OnLevelSelectionScreen;

	public static event Action OnWeaponScreen;

	public static event Action OnStoreScreen;

	public static event Action OnPremiumScreen;

	#endregion

	#region Protected

	#endregion

	#region Private Methods

	private void OnEnable()
    {
        PremiumManager.OnPremiumPurchased += OnPremiumPurchased;

		SocialManager.OnAuthenticated += SocialManagerOnAuthenticated;

		Inventory.OnRunesUpdated += CheckSkillsButtonHighlight;
    }

    private void OnDisable()
    {
        PremiumManager.OnPremiumPurchased -= OnPremiumPurchased;

		SocialManager.OnAuthenticated -= SocialManagerOnAuthenticated;

		Inventory.OnRunesUpdated -= CheckSkillsButtonHighlight;
    }

	/// <summary>
	/// Lights the highlight when at least one skill below its max level costs no more than the rune
	/// total at its next level. Skills are walked by casting 0 up to the enum's name count minus
	/// one, so the enum values need to run from zero without gaps. Any exception is swallowed and
	/// leaves the highlight as it was.
	/// </summary>
	private void CheckSkillsButtonHighlight()
	{
		try
		{
			bool canBuySkill = false;

			for (int i = 0; i < Enum.GetNames(typeof(Skills)).Length; ++i)
			{
				if (SkillsManager.Instance.Skills[(Skills)i].CurrentLevel >= SkillsManager.Instance.Skills[(Skills)i].MaxLevel)
				{
					continue;
				}

				int nextLevel = SkillsManager.Instance.Skills[(Skills)i].CurrentLevel + 1;

				// Costs is indexed by the level being bought, e.g. at level 2 the price read is
				// Costs[3].
				if (Inventory.Instance.Runes >= SkillsManager.Instance.Skills[(Skills)i].Costs[nextLevel])
				{
					canBuySkill = true;
				}
			}

			_skillsButtonHighlight.SetActive(canBuySkill);
		}
		catch (Exception)
		{
		}
	}

	private void SocialManagerOnAuthenticated()
	{
		_achievementsButton.interactable = true;
	}

	private void OnPremiumPurchased(PremiumPurchasedArgs premiumPurchasedArgs)
	{
		StartScreen();
	}

	/// <summary>
	/// Order matters: the premium checks run after StartScreen, so either of them replaces the
	/// start screen with the premium screen.
	/// </summary>
	private void Start()
    {
        StartScreen();

		CheckSkillsButtonHighlight();

		CheckPremiumPopupQuery();

		CheckGoPremium();
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			// The start screen is not in this list, so Escape there opens the exit prompt, and
			// Escape on the exit prompt goes back to the start screen.
			if (_weaponScreen.activeSelf
				|| _skillsScreen.activeSelf
			    || _store.activeSelf
			    || _premium.activeSelf
			    || _settings.activeSelf
			    || _language.activeSelf
				|| _controls.activeSelf
				|| _developers.activeSelf
			    || _dailyQuestsPopup.activeSelf
			    || _achievementsPopup.activeSelf
			    || _exit.activeSelf
			    || _bonusChestReward.activeSelf)
			{
				StartScreen();
			}
			else
			{
				ExitScreen();
			}
        }
    }

    private void CheckPremiumPopupQuery()
    {
        if (PremiumManager.Instance.PremiumPopupQuery)
        {
            PremiumScreen();
        }
    }

    private void CheckGoPremium()
    {
        // Convert.ToBoolean treats any non-zero stored value as true; a missing key reads as 0.
        bool premium = Convert.ToBoolean(PlayerPrefs.GetInt(GoPremiumPlayerPrefsKey, 0));

        if (premium)
        {
            // Cleared before opening the screen so the request is served only once.
            PlayerPrefs.SetInt(GoPremiumPlayerPrefsKey, 0);

            PremiumScreen();
        }
    }

	public void StartScreen()
    {
        Reset();
            
        _startScreen.SetActive(true);

		SoundManager.Instance.SaveMixerVolumes();

		if (OnStartScreen != null) OnStartScreen();
    }

	public static void GoPremiumRequest()
    {
        PlayerPrefs.SetInt(GoPremiumPlayerPrefsKey, 1);
    }

	public void DailyQuests()
    {
        Reset();
            
		_dailyQuestsPopup.SetActive(true);
    }

	public void Language()
    {
        Reset();

		_language.SetActive(true);
    }

	public void Controls()
    {
		Reset();

		_controls.SetActive(true);
    }

	public void Developers()
    {
		Reset();

		_developers.SetActive(true);
    }

	public void AchievementsPopup()
    {
        Reset();

		_achievementsPopup.SetActive(true);
    }

	public void SettingsScreen()
    {
        Reset();
            
		_settings.SetActive(true);
    }

    public void PremiumScreen()
    {
        Reset();

        _premium.SetActive(true);

		if (OnPremiumScreen != null) OnPremiumScreen();
    }

	public void StoreScreen()
    {
        Reset();
            
		_store.SetActive(true);

		if (OnStoreScreen != null) OnStoreScreen();
    }

	/// <summary>
	/// Raises OnWeaponScreen first, then runs StartScreen, which also raises OnStartScreen, before
	/// swapping the start panel for the weapon panel with the 3D weapons camera on and the chest
	/// hidden.
	/// </summary>
	public void WeaponScreen()
    {
		if (OnWeaponScreen != null) OnWeaponScreen();

		StartScreen();

		_startScreen.SetActive(false);

		_weaponScreen.SetActive(true);

		_3DWeaponsCamera.SetActive(true);

		_chest.SetActive(false);
	}

	public void SkillsScreen()
	{
		Reset();

		_skillsScreen.SetActive(true);

		_chest.SetActive(false);

		if (OnSkillsScreen != null) OnSkillsScreen();
	}

	public void ExitScreen()
    {
        Reset();
                
		_exit.SetActive(true);
    }

	public void Exit()
    {
        Application.Quit();
    }

	private void Reset()
    {
		if (OnReset != null)
		{
			OnReset();
		}

		// Depth-only clearing for the UI camera is the base state every screen starts from.
		_uiCamera.clearFlags = CameraClearFlags.Depth;

		_chest.SetActive(true);

		_3DWeaponsCamera.SetActive(false);

		_weaponScreen.SetActive(false);

		_skillsScreen.SetActive(false);

		_startScreen.SetActive(false);

		_store.SetActive(false);

		_premium.SetActive(false);

		_settings.SetActive(false);

		_language.SetActive(false);

		_controls.SetActive(false);

		_developers.SetActive(false);

		_dailyQuestsPopup.SetActive(false);

		_achievementsPopup.SetActive(false);

		_bonusChestReward.SetActive(false);

		_exit.SetActive(false);
    }

	#endregion

	#region Protected Methods

	#endregion

	#region Public Methods

	#endregion
}
