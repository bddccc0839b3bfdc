/*
 * Prepares three local reminders: a bonus chest reminder and two timed ones. Each rebuild calls
 * ClearAllNotifications first and then the Set methods, which work out a delay and fetch the
 * localized title and body from LanguageManager. Rebuilds happen on BonusChestManager's OnReady
 * and OnInitRestore events and on a language change. The chest delay comes from the chest restore
 * time shifted into a daytime window, while the other two use second counts set in the inspector.
 */
using SmartLocalization;
using System;
using UnityEngine;

public class LocalNotificationManager : MonoBehaviour
{
    [SerializeField]
    private int FirstNotificationSeconds;

    [SerializeField]
    private int SecondNotificationSeconds;

    private const string ChestNotificationTitleLocalizedKey = "notification.chest.title";
    private const string ChestNotificationBodyLocalizedKey = "notification.chest.body";
    private const string FirstNotificationTitleLocalizedKey = "notification.first.title";
    private const string FirstNotificationBodyLocalizedKey = "notification.first.body";
    private const string SecondNotificationTitleLocalizedKey = "notification.second.title";
    private const string SecondNotificationBodyLocalizedKey = "notification.second.body";

    private void Awake()
    {
        ClearAllNotifications();

        SetFirstNotification();

        SetSecondNotification();
    }

    /// <summary>
    /// Chest events are attached here and detached in OnDisable, so a disabled manager receives
    /// none.
    /// </summary>
    private void OnEnable()
    {
        BonusChestManager.OnReady += BonusChestManagerOnReady;
        BonusChestManager.OnInitRestore += BonusChestManagerOnInitRestore;
    }

    private void OnDisable()
    {
        BonusChestManager.OnReady -= BonusChestManagerOnReady;
        BonusChestManager.OnInitRestore -= BonusChestManagerOnInitRestore;
    }

    /// <summary>
    /// The language handler is added in Start but removed here; HasInstance is checked first, so
    /// nothing is unsubscribed when no LanguageManager exists.
    /// </summary>
    private void OnDestroy()
    {
        if (LanguageManager.HasInstance)
        {
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }
    }

    /// <summary>
    /// The chest reminder is first set here, after Awake has already set the first and second ones.
    /// </summary>
    private void Start()
    {
        LanguageManager.Instance.OnChangeLanguage += OnChangeLanguage;

        SetChestNotification();
    }

    private void BonusChestManagerOnInitRestore()
    {
        ClearAllNotifications();

        SetChestNotification();

        SetFirstNotification();

        SetSecondNotification();
    }

    /// <summary>
    /// No chest reminder is set again on this event; only the first and second ones are rebuilt.
    /// </summary>
    private void BonusChestManagerOnReady()
    {
        ClearAllNotifications();

        SetFirstNotification();

        SetSecondNotification();
    }

    private void OnChangeLanguage(LanguageManager thisLanguageManager)
    {
        ClearAllNotifications();

        SetChestNotification();

        SetFirstNotification();

        SetSecondNotification();
    }

    private void ClearAllNotifications()
    {

    }

    /// <summary>
    /// Shifts the restore time so its hour falls between 12 and 22, keeping minutes. Hour 9 gets 3
    /// hours added to reach 12, and hour 23 gets 12 + 1 = 13 hours to reach 12 the next day; hours
    /// 12 to 22 are unchanged. A time already past returns before any text is fetched.
    /// </summary>
    private void SetChestNotification()
    {
        DateTime bonusChestAvailableDateTime = Singleton<BonusChestManager>.Instance.RestoreDateTime;

        if (bonusChestAvailableDateTime.Hour < 12)
        {
            bonusChestAvailableDateTime = bonusChestAvailableDateTime.AddHours(12 - bonusChestAvailableDateTime.Hour);
        }
        else if (bonusChestAvailableDateTime.Hour > 22)
        {
            bonusChestAvailableDateTime = bonusChestAvailableDateTime.AddHours(12 + (24 - bonusChestAvailableDateTime.Hour));
        }

        TimeSpan timeSpan = bonusChestAvailableDateTime - DateTime.Now;

        // The cast truncates toward zero, so a span under one second counts as 0 and passes the
        // check.
        long totalSeconds = (long)timeSpan.TotalSeconds;

        if (totalSeconds < 0)
        {
            return;
        }

        string title = LanguageManager.Instance.GetTextValue(ChestNotificationTitleLocalizedKey);
        string text = LanguageManager.Instance.GetTextValue(ChestNotificationBodyLocalizedKey);
    }

    private void SetFirstNotification()
    {
        long delta = FirstNotificationSeconds;
        string title = LanguageManager.Instance.GetTextValue(FirstNotificationTitleLocalizedKey);
        string text = LanguageManager.Instance.GetTextValue(FirstNotificationBodyLocalizedKey);
    }

    private void SetSecondNotification()
    {
        long delta = SecondNotificationSeconds;
        string title = LanguageManager.Instance.GetTextValue(SecondNotificationTitleLocalizedKey);
        string text = LanguageManager.Instance.GetTextValue(SecondNotificationBodyLocalizedKey);
    }
}
