/*
 * Starts the Unity Ads SDK once per run. It uses the iOS game id on iPhone players and the Android
 * id everywhere else.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UnityAdsInitializer : MonoBehaviour {

    private const string androidGameId = "YOUR_ANDROID_GAME_ID";
    private const string iosGameId     = "YOUR_IOS_GAME_ID";
    private const bool testMode        = false;
    
    private static bool _initializeIsStarted;
    
    private void Awake ()
    {
        // The static flag persists across scene loads, so later copies of this component skip
        // initialization.
        if (_initializeIsStarted)
        {
            return;
        }

        _initializeIsStarted = true;
        
        var gameId = Application.platform == RuntimePlatform.IPhonePlayer
            ? iosGameId
            : androidGameId;

        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }
}
