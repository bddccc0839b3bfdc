/*
 * Tracks premium status and a one-time popup flag in PlayerPrefs. Awake restores IsPremium from
 * the saved int; OnPurchaseComplete saves it and announces a reward of 1000 coins and 50 runes.
 * Completing level 11 or later while not premium sets the popup flag, and opening the premium
 * screen clears it.
 */
using System;
using UnityEngine;

/// <summary>
/// UI button references this.
/// </summary>
public class PremiumManager : Singleton<PremiumManager>
{
    public static event Action<PremiumPurchasedArgs> OnPremiumPurchased;

    private const int CoinsReward = 1000;
    private const int RunesReward = 50;
    private const string IsPremiumPlayerPrefsKey = "IsPremium";
    private const string PremiumPopupQueryPlayerPrefsKey = "PremiumPopupQuery";
    private const int ShowMainMenuPopupLevelNumber = 11;

    public bool IsPremium { get; private set; }

    public bool PremiumPopupQuery {
        get
        {
            // The saved int maps 0 to false and any other value to true; a missing key reads as 0.
            return Convert.ToBoolean(PlayerPrefs.GetInt(PremiumPopupQueryPlayerPrefsKey, 0));
        } 
    }

    public void OnPurchaseComplete()
    {
        PlayerPrefs.SetInt(IsPremiumPlayerPrefsKey, 1);
        IsPremium = true;

        if (OnPremiumPurchased != null)
        {
            OnPremiumPurchased(new PremiumPurchasedArgs(CoinsReward, RunesReward));
        }
    }

    void OnEnable()
    {
        LevelManager.OnLevelCompleted += OnLevelCompleted;
        UIMainMenuManager.OnPremiumScreen += UIMainMenuManagerOnPremiumScreen;
    }

    void OnDisable()
    {
        LevelManager.OnLevelCompleted -= OnLevelCompleted;
        UIMainMenuManager.OnPremiumScreen -= UIMainMenuManagerOnPremiumScreen;
    }

    protected override void Awake()
    {
        base.Awake();

        InitIsPremium();
    }

    private void InitIsPremium()
    {
        if (Convert.ToBoolean(PlayerPrefs.GetInt(IsPremiumPlayerPrefsKey, 0)))
        {
            IsPremium = true;
        }
    }

    private void UIMainMenuManagerOnPremiumScreen()
    {
        // Writes 0 rather than deleting, so the key still exists afterwards.
        if (PremiumPopupQuery && !IsPremium)
        {
            PlayerPrefs.SetInt(PremiumPopupQueryPlayerPrefsKey, 0);
        }
    }

    private void OnLevelCompleted(LevelCompletedActionArgs levelCompletedActionArgs)
    {
        // Because of the HasKey test the flag is set at most once; after the premium screen writes
        // 0 the key exists and later levels never set it again.
        if (levelCompletedActionArgs.LevelNumber >= ShowMainMenuPopupLevelNumber && !IsPremium &&
            !PlayerPrefs.HasKey(PremiumPopupQueryPlayerPrefsKey))
        {
            PlayerPrefs.SetInt(PremiumPopupQueryPlayerPrefsKey, 1);
        }
    }
}

public class PremiumPurchasedArgs
{
    public PremiumPurchasedArgs(int coinsReward, int runesReward)
    {
        CoinsReward = coinsReward;
        RunesReward = runesReward;
    }

    public int CoinsReward { get; private set; }
    public int RunesReward { get; private set; }
}
