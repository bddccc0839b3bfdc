/*
 * Shows the bonus chest reward popup: a BonusChestManager reward opens it and fills in the coin
 * and rune amounts, and a shown bonus chest ad closes it. Both handlers are attached only while
 * the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBonusChestRewardPopup : Singleton<UIBonusChestRewardPopup>
{
    [SerializeField]
    private GameObject _popup;
    [SerializeField]
    private Text _coinsText;
    [SerializeField]
    private Text _runesText;
    [SerializeField]
    private Transform _thanksButtonTransform;
    [SerializeField]
    private GameObject _adButton;

    private Vector3 _defaultThanksButtonLocalPosition;
    private Vector3 _centeredThanksButtonLocalPosition;

    /// <summary>
    /// Caches the thanks button's inspector position and a horizontally centered copy of it; for
    /// example, a local position of (120, -40, 0) yields (0, -40, 0).
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        _defaultThanksButtonLocalPosition = _thanksButtonTransform.localPosition;
        _centeredThanksButtonLocalPosition = new Vector3(0.0f,
                                                         _defaultThanksButtonLocalPosition.y,
                                                         _defaultThanksButtonLocalPosition.z);
    }

    private void OnEnable()
    {
        BonusChestManager.OnReward += OnBonusChestReward;
        UnityAdsManager.OnBonusChestAdShown += OnBonusChestAdShown;
    }

    private void OnDisable()
    {
        BonusChestManager.OnReward -= OnBonusChestReward;
        UnityAdsManager.OnBonusChestAdShown -= OnBonusChestAdShown;
    }

    private void OnBonusChestAdShown()
    {
        Toggle(false);
    }

    /// <summary>
    /// The popup is activated first and then both texts are written from the same reward args.
    /// </summary>
    private void OnBonusChestReward(BonusChestRewardArgs bonusChestRewardArgs)
    {
        Toggle(true);

        _coinsText.text = bonusChestRewardArgs.Coins.ToString();
        _runesText.text = bonusChestRewardArgs.Runes.ToString();
    }

    public void Toggle(bool active)
    {
        _popup.SetActive(active);
    }
}
