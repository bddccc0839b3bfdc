/*
 * Holds the bonus chest watch-ad popup, which other code opens through Toggle and which closes
 * whenever UnityAdsManager reports that the bonus chest ad was shown.
 */
using UnityEngine;

public class UIBonusChestWatchAdPopup : Singleton<UIBonusChestWatchAdPopup>
{
    [SerializeField]
    private GameObject _popup;

    private void OnEnable()
    {
        UnityAdsManager.OnBonusChestAdShown += OnBonusChestAdShown;
    }

    private void OnDisable()
    {
        UnityAdsManager.OnBonusChestAdShown -= OnBonusChestAdShown;
    }

    public void Toggle(bool active)
    {
        _popup.SetActive(active);
    }

    private void OnBonusChestAdShown()
    {
        Toggle(false);
    }
}
