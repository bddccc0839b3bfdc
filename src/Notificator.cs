/*
 * Schedules local reminder notifications while the app is backgrounded and cancels them on return.
 * The object survives scene loads. When the app pauses for the first time since last resuming,
 * three timed reminders and a chest-ready reminder are scheduled with localized text. Each delay
 * passes through CheckDelay to move it into the daytime window. Android goes through a native
 * plugin class; other platforms only log.
 */
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.iOS;

public class Notificator : Singleton<Notificator>
{
    private const string FullClassName = "net.agasper.unitynotification.UnityNotificationManager";
    private const string MainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";

    /// <summary>
    /// Delays in seconds for the first, second and third reminders, set in the inspector.
    /// </summary>
    [SerializeField] private int not1;
    [SerializeField] private int not2;
    [SerializeField] private int not3;

    //languages_config keys
    private const string ChestNotificationTitleLocalizedKey = "notification.chest.title";
    private const string ChestNotificationBodyLocalizedKey = "notification.chest.body";
    private const string FirstNotificationTitleLocalizedKey = "notification.first.title";
    private const string FirstNotificationBodyLocalizedKey = "notification.first.body";
    private const string SecondNotificationTitleLocalizedKey = "notification.second.title";
    private const string SecondNotificationBodyLocalizedKey = "notification.second.body";

    private void Start()
    {
        // Keeps this single object across scene changes, so its pause handler keeps running.
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pause)
    {
        // Resume cancels everything and resets the flag, so the next pause schedules a fresh set.
        if (!pause)//Вернулись в игру
        {
            ClearAllNotification();
            PlayerPrefs.SetInt("NotConfigured", 0);
        }
        else
        {
            // The flag stops repeated pause events before a resume from scheduling duplicates.
            if (PlayerPrefs.GetInt("NotConfigured", 0) == 0)
            {
                SetNot1();
                SetNot2();
                SetNot3();
                SetNotChest();
                PlayerPrefs.SetInt("NotConfigured", 1); //Save that we don't need to configure notifications
            }
        }
    }

    private void SetNot1()
    {
        var id = 1;
        var delay = CheckDelay(not1);
        var title = LanguageManager.Instance.GetTextValue(FirstNotificationTitleLocalizedKey );
        var content = LanguageManager.Instance.GetTextValue(FirstNotificationBodyLocalizedKey );
        if (Application.platform == RuntimePlatform.Android)
        {
            SendAndroidNotification(id, delay, title, content);
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetIOSNotification(delay, title, content);
        }
        else
        {
            Debug.Log("Not1");
        }
    }

    private void SetNot2()
    {
        var id = 2;
        var delay = CheckDelay(not2);
        var title = LanguageManager.Instance.GetTextValue(SecondNotificationTitleLocalizedKey );
        var content = LanguageManager.Instance.GetTextValue(SecondNotificationBodyLocalizedKey);
        if (Application.platform == RuntimePlatform.Android)
        {
            SendAndroidNotification(id, delay, title, content);
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetIOSNotification(delay, title, content);
        }
        else
        {
            Debug.Log("Not2");
        }
    }

    private void SetNot3()
    {
        var id = 3;
        var delay = CheckDelay(not3);
        var title = LanguageManager.Instance.GetTextValue(SecondNotificationTitleLocalizedKey );
        var content = LanguageManager.Instance.GetTextValue(SecondNotificationBodyLocalizedKey );
        if (Application.platform == RuntimePlatform.Android)
        {
            SendAndroidNotification(id, delay, title, content);
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetIOSNotification(delay, title, content);
        }
        else
        {
            Debug.Log("Not3");
        }
    }

    private void SetNotChest()
    {
        // The chest start time is stored as DateTime.ToBinary text. The "0" default decodes to the
        // earliest representable time, which ends in the past and returns early.
        var startTime = DateTime.FromBinary(Convert.ToInt64(
                    PlayerPrefs.GetString("BonusChestRestoreStartDateTime", "0")));
        // The chest becomes available 18 hours after the stored start.
        var endTime = startTime.AddHours(18);
        if (endTime < DateTime.Now)     //The chest is already opened
            return;
        // Seconds until the chest is ready, truncated to int, then shifted by CheckDelay.
        var delay = CheckDelay((int)(endTime - DateTime.Now).TotalSeconds);
        var id = 4;
        var title = LanguageManager.Instance.GetTextValue(ChestNotificationTitleLocalizedKey);
        var content = LanguageManager.Instance.GetTextValue(ChestNotificationBodyLocalizedKey);
        if (Application.platform == RuntimePlatform.Android)
        {
            SendAndroidNotification(id, delay, title, content);
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            SetIOSNotification(delay, title, content);
        }
        else
        {
            Debug.Log("Chest Not");
        }
    }

    private void ClearAllNotification()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            var cls = new AndroidJavaClass(FullClassName);
            // Cancels all notifications scheduled through the plugin, including the chest
            // reminder.
            cls.CallStatic("CancelAllScheduledNotifications");
        }

        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
        }
        else
        {
            Debug.Log("ClearAllNotification");
        }
    }

    private void SendAndroidNotification(int id, int delay, string title, string body)
    {
        var cls = new AndroidJavaClass(FullClassName);
        // The delay is widened to long before converting to milliseconds, so large second counts
        // do not overflow int.
        cls.CallStatic("SetNotification", id, ((long) delay * 1000), title, body, body,
            0, 1, 0, "app_icon", "notify_icon_small", color(), 0, MainActivityClassName);
    }

    private void SetIOSNotification(int delay, string title, string body)
    {
    }

    /// <summary>
    /// Pushes a fire time outside roughly 12:00 to 20:59 into the midday hour, keeping its minutes.
    /// At 09:30 it adds 3 hours, giving 12:30. At 22:10 it adds 24 - (22 - 12) = 14 hours, giving
    /// 12:10 the next day. Times from 12:00 through 20:59 are unchanged.
    /// </summary>
    private int CheckDelay(int delay)
    {
        var fireDate = DateTime.Now.AddSeconds(delay);
        var ret = delay;
        if (fireDate.Hour < 12)
        {
            ret += ((12 - fireDate.Hour) * 3600);
        }

        if (fireDate.Hour > 20)
        {
            ret += ((24 - (fireDate.Hour - 12)) * 3600);
        }
        return ret;
    }

    /// <summary>
    /// Packs RGB into one int as r*65536 + g*256 + b. For (255, 68, 68) that is 16729156; alpha is
    /// dropped.
    /// </summary>
    private static int color()
    {
        var color = new Color32(255, 68, 68, 255);
        return (color.r * 256 * 256) + (color.g * 256) + color.b;
    }
}
