/*
 * Shows rewarded videos from the rewardedVideo placement for six reward kinds and turns their
 * results into static events. Each Show method does nothing when the placement is not ready, and
 * IsAdReady exposes that check. On Finished, each result handler raises OnAdFinished and then its
 * own reward event. Skipped and Failed raise nothing, and any other ShowResult throws.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsManager : Singleton<UnityAdsManager>
{
    /// <summary>
    /// Raised for every finished ad before the kind-specific event, so its subscribers run first.
    /// </summary>
    public static event Action OnAdFinished;
    public static event Action OnRefillEnergyAdShown;
    public static event Action OnRespawnAdShown;
    public static event Action OnRestoreHealthAdShown;
    public static event Action OnBonusChestAdShown;
    /// <summary>
    /// Raised from ShowBonusChestAd before the ad plays. The other events are raised from result
    /// handlers.
    /// </summary>
    public static event Action OnBonusChestAdStart;
    public static event Action OnRuneObeliskAdShown;
    public static event Action OnBonusLevelAdShown;

    public void ShowRefillEnergyAd()
    {
        // When the placement is not ready, no ad is shown and HandleRefillEnergyAdResult is not
        // called, so no event fires.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // The callback is attached per call, so each ad reports to the handler of its own
            // reward kind.
            var options = new ShowOptions {resultCallback = HandleRefillEnergyAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleRefillEnergyAdResult(ShowResult result)
    {
        // A skipped or failed ad raises no event, so no reward listener runs.
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnRefillEnergyAdShown != null)
                {
                    OnRefillEnergyAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                // Only a ShowResult value outside the three named members reaches here.
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }
    
    public void ShowRespawnAd()
    {
        // Same readiness gate as the other Show methods: an ad that cannot show gives no respawn.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = HandleRespawnAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }
    
    public void ShowRestoreHealthAd()
    {
        

        // If the placement is not ready, timeScale is left unchanged.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Game time stops while the ad plays and is restarted in HandleRestoreHealthAdResult.
            Time.timeScale = 0f;
            var options = new ShowOptions {resultCallback = HandleRestoreHealthAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleRestoreHealthAdResult(ShowResult result)
    {
        // Sets timeScale to 1 for every result, including Skipped and Failed, rather than back to
        // its earlier value. For example, a game running at 0.5 before the ad resumes at 1.
        Time.timeScale = 1f;
        
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnRestoreHealthAdShown != null)
                {
                    OnRestoreHealthAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                // Throwing here still happens after the timeScale reset above.
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }
    
    private void HandleRespawnAdResult(ShowResult result)
    {
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnRespawnAdShown != null)
                {
                    OnRespawnAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }
    public void ShowBonusChestAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            // Fires before Show, only when the placement is ready, and regardless of the later
            // result.
            if (OnBonusChestAdStart != null)
            {
                OnBonusChestAdStart();
            }
            var options = new ShowOptions {resultCallback = HandleBonusChestAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void HandleBonusChestAdResult(ShowResult result)
    {
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnBonusChestAdShown != null)
                {
                    OnBonusChestAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }
    
    public void ShowRuneObeliskAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = RuneObeliskAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void RuneObeliskAdResult(ShowResult result)
    {
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnRuneObeliskAdShown != null)
                {
                    OnRuneObeliskAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }
    
    public void ShowBonusLevelAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions {resultCallback = BonusLevelAdResult};
            Advertisement.Show("rewardedVideo", options);
        }
    }

    private void BonusLevelAdResult(ShowResult result)
    {
        switch (result) 
        {
            case ShowResult.Finished:
                if (OnAdFinished != null)
                {
                    OnAdFinished();
                }
                if (OnBonusLevelAdShown != null)
                {
                    OnBonusLevelAdShown();
                }
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
            default:
                throw new ArgumentOutOfRangeException("result", result, null);
        }
    }

    /// <summary>
    /// Lets callers check the placement before calling a Show method, which otherwise returns
    /// silently.
    /// </summary>
    public bool IsAdReady()
    {
        return Advertisement.IsReady("rewardedVideo");
    }
}
