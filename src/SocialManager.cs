using System;
using UnityEngine;

/// <summary>
/// Signs the local user in to the game service when its scene starts and reports completed
/// achievements.
/// </summary>
public class SocialManager : Singleton<SocialManager>
{
    public static event Action OnAuthenticated;

    private void Start()
    {
        Social.localUser.Authenticate(success =>
        {
            if (success && OnAuthenticated != null)
            {
                OnAuthenticated();
            }
        });
    }

    /// <summary>
    /// Reports the achievement as fully unlocked (100 percent).
    /// </summary>
    public static void ReportProgress(string achievementId)
    {
        Social.ReportProgress(achievementId, 100.0, success => { });
    }
}
