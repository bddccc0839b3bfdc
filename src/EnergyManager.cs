using System;
using UnityEngine;

/// <summary>
/// Keeps the energy count and the time of the next restore in PlayerPrefs. While below the maximum,
/// one energy comes back every restore interval, also for the time the game was closed; the refill
/// ad fills it up at once. Premium owners have unlimited energy and spend none.
/// </summary>
public class EnergyManager : Singleton<EnergyManager>
{
    public static event Action OnEnergyChanged;
    public static event Action OnEnergyRefilled;
    /// <summary>
    /// A new restore countdown has started.
    /// </summary>
    public static event Action OnInitRestore;

    [SerializeField]
    private int _maxEnergy = 5;
    /// <summary>
    /// The countdown text shows minutes and seconds only, so this stays under an hour.
    /// </summary>
    [SerializeField]
    private int _restoreMinutes = 20;

    private const string CurrentEnergyPlayerPrefsKey = "CurrentEnergy";
    /// <summary>
    /// Holds DateTime.ToBinary as a string, since PlayerPrefs has no long.
    /// </summary>
    private const string EnergyRestoreDateTimePlayerPrefsKey = "EnergyRestoreDateTime";

    public int CurrentEnergy { get; private set; }

    public int MaxEnergy { get { return _maxEnergy; } }

    public bool UnlimitedEnergy { get { return PremiumManager.Instance.IsPremium; } }

    /// <summary>
    /// When the next energy comes back; only meaningful while CurrentEnergy is below MaxEnergy.
    /// </summary>
    public DateTime EnergyRestoreDateTime { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // A first run starts full.
        CurrentEnergy = PlayerPrefs.GetInt(CurrentEnergyPlayerPrefsKey, _maxEnergy);
        EnergyRestoreDateTime = PlayerPrefs.HasKey(EnergyRestoreDateTimePlayerPrefsKey)
            ? DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(EnergyRestoreDateTimePlayerPrefsKey)))
            : DateTime.Now;
    }

    private void OnEnable()
    {
        UnityAdsManager.OnRefillEnergyAdShown += OnRefillEnergyAdShown;
    }

    private void OnDisable()
    {
        UnityAdsManager.OnRefillEnergyAdShown -= OnRefillEnergyAdShown;
    }

    private void Update()
    {
        CheckEnergy();
    }

    /// <summary>
    /// Gives back one energy for each restore interval passed since EnergyRestoreDateTime, up to
    /// MaxEnergy, and starts the next countdown if still below it.
    /// </summary>
    public void CheckEnergy()
    {
        if (CurrentEnergy >= MaxEnergy || DateTime.Now < EnergyRestoreDateTime)
        {
            return;
        }

        int restored = 1 + (int)((DateTime.Now - EnergyRestoreDateTime).TotalMinutes / _restoreMinutes);

        CurrentEnergy = Mathf.Min(CurrentEnergy + restored, MaxEnergy);
        EnergyRestoreDateTime = EnergyRestoreDateTime.AddMinutes(_restoreMinutes * restored);
        Save();

        if (OnEnergyRefilled != null)
        {
            OnEnergyRefilled();
        }

        if (CurrentEnergy < MaxEnergy && OnInitRestore != null)
        {
            OnInitRestore();
        }
    }

    /// <summary>
    /// Spends one energy; leaving the maximum starts the restore countdown.
    /// </summary>
    public void DecreaseEnergy()
    {
        if (UnlimitedEnergy || CurrentEnergy <= 0)
        {
            return;
        }

        bool restoreStarts = CurrentEnergy >= MaxEnergy;

        if (restoreStarts)
        {
            EnergyRestoreDateTime = DateTime.Now.AddMinutes(_restoreMinutes);
        }

        --CurrentEnergy;
        Save();

        if (OnEnergyChanged != null)
        {
            OnEnergyChanged();
        }

        if (restoreStarts && OnInitRestore != null)
        {
            OnInitRestore();
        }
    }

    private void OnRefillEnergyAdShown()
    {
        CurrentEnergy = MaxEnergy;
        Save();

        if (OnEnergyRefilled != null)
        {
            OnEnergyRefilled();
        }
    }

    private void Save()
    {
        PlayerPrefs.SetInt(CurrentEnergyPlayerPrefsKey, CurrentEnergy);
        PlayerPrefs.SetString(EnergyRestoreDateTimePlayerPrefsKey, EnergyRestoreDateTime.ToBinary().ToString());
    }
}
