/*
 * Sets up the main menu for the season of the last played level: it loads that season's platform
 * and canvas background prefabs from Resources and selects the matching _brevnoImage sprite and
 * shadow. Awake chooses the season before Start uses it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuBackgroundManager : MonoBehaviour
{
    private int _lastPlayedSeasonId;

    [SerializeField]
    private Transform _RTPlatformCamera;
    [SerializeField]
    private Transform _canvasTransform;
    [SerializeField]
    private Image _brevnoImage;

    [SerializeField]
    private Sprite[] _brevnoSprites;

    [SerializeField]
    private GameObject[] _brevnoShadows;

    void Awake ()
    {
        SetLastPlayedSeasonId();
    }
	
    void Start ()
    {
        // Resource paths take the form MainMenuBackground/<season>/Platforms and
        // MainMenuBackground/<season>/CanvasBackground. The canvas background is moved to first
        // sibling, so it draws behind the other canvas children.
        Instantiate(Resources.Load("MainMenuBackground/" + _lastPlayedSeasonId + "/Platforms") as GameObject, _RTPlatformCamera, false);
        GameObject canvasBackground = Instantiate(Resources.Load("MainMenuBackground/" + _lastPlayedSeasonId + "/CanvasBackground") as GameObject, _canvasTransform, false);

        if (canvasBackground != null)
        {
            canvasBackground.transform.SetAsFirstSibling();
        }

        _brevnoImage.sprite = _brevnoSprites[_lastPlayedSeasonId];

        // Only the shadow whose index equals the season is active.
        for (int i = 0; i < _brevnoShadows.Length; i++)
        {
            bool isActive = i == _lastPlayedSeasonId;

            _brevnoShadows[i].SetActive(isActive);
        }
    }

    /// <summary>
    /// Finds the season range that contains the saved level id; an id outside every range leaves
    /// the season at 0. For example, id 17 falls in 15–29 and gives season 1.
    /// </summary>
    private void SetLastPlayedSeasonId()
    {
        int lastPlayedLevelId = PlayerPrefs.GetInt(Goal.LastPlayedLevelIdPlayerPrefsKey, 0);

        for (int i = 0; i < LevelNames.SeasonsLevelIdRanges.Length; i++)
        {
            if (lastPlayedLevelId >= LevelNames.SeasonsLevelIdRanges[i].min && lastPlayedLevelId <= LevelNames.SeasonsLevelIdRanges[i].max)
            {
                _lastPlayedSeasonId = i;
            }
        }
    }
}
