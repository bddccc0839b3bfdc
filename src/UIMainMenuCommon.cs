/*
 * Keeps the main menu's coin and rune counters in step with the inventory and animates premium
 * rewards by counting the displayed number up one step at a time. Purchase and inventory events
 * redraw the counters straight from Inventory, while a premium purchase starts two coroutines
 * whose amounts are cached so an interrupted animation can still report its full reward. Each
 * rewarded event fires once per animation, at its natural end or when RewardingCacheFinalize cuts
 * it short. Unlimited energy, from a purchase or at start, shifts this panel's x position.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIMainMenuCommon : Singleton<UIMainMenuCommon>
{
	#region Private Variables

	[SerializeField]
	private Text _coinsText;

	[SerializeField]
	private Text _runesText;

	private const float _unlimitedEnergyAnchoredPositionX = 52f;
    private const float _limitedEnergyAnchoredPositionX = 266f;

	/// <summary>
	/// Non-null while a coin animation runs; RewardCoinsFinalize clears it, which is how
	/// RewardingCacheFinalize tells a running animation from a finished one.
	/// </summary>
	private Coroutine _rewardingCoinsCoroutine;

	private Coroutine _rewardingRunesCoroutine;

	private int _rewardingCoinsCache;

	private int _rewardingRunesCache;

	#endregion

	#region Public Events

	public static event Action<int> OnCoinsRewarded;

	public static event Action<int> OnRunesRewarded;

	#endregion

	#region Protected

	#endregion

	#region Private Methods

	private void OnEnable()
    {
        WeaponManager.OnWeaponPurchased += UpdateCoins;

		SkillsManager.OnSkillPurchased += UpdateRunes;

		Inventory.OnRunesUpdated += UpdateRunes;
		
		Inventory.OnCoinsUpdated += UpdateCoins;
		
		UIStore.OnEnergyItemPurchased += OnEnergyItemPurchased;
		
		BonusChestManager.OnReward += OnBonusChestReward;

		PremiumManager.OnPremiumPurchased += OnPremiumPurchased;

		UnityAdsManager.OnBonusChestAdStart += RewardingCacheFinalize;
    }

    private void OnDisable()
    {
        WeaponManager.OnWeaponPurchased -= UpdateCoins;

		SkillsManager.OnSkillPurchased -= UpdateRunes;

		Inventory.OnRunesUpdated -= UpdateRunes;
		
		Inventory.OnCoinsUpdated -= UpdateCoins;
		
		UIStore.OnEnergyItemPurchased -= OnEnergyItemPurchased;
		
		BonusChestManager.OnReward -= OnBonusChestReward;

		PremiumManager.OnPremiumPurchased -= OnPremiumPurchased;

		UnityAdsManager.OnBonusChestAdStart -= RewardingCacheFinalize;

		RewardingCacheFinalize();
    }

	/// <summary>
	/// Stops any running reward animation and fires its rewarded event with the cached full amount,
	/// so the reward is reported even when an ad starts or the panel is disabled mid-count; a
	/// finished animation has already nulled its field and is skipped.
	/// </summary>
	private void RewardingCacheFinalize()
	{
		if (_rewardingCoinsCoroutine != null)
		{
			StopCoroutine(_rewardingCoinsCoroutine);
			RewardCoinsFinalize(_rewardingCoinsCache);
		}

		if (_rewardingRunesCoroutine != null)
		{
			StopCoroutine(_rewardingRunesCoroutine);
			RewardRunesFinalize(_rewardingRunesCache);
		}
	}

    private void OnPremiumPurchased(PremiumPurchasedArgs premiumPurchasedArgs)
    {
		_rewardingCoinsCache = premiumPurchasedArgs.CoinsReward;
		_rewardingRunesCache = premiumPurchasedArgs.RunesReward;

		_rewardingCoinsCoroutine = StartCoroutine(RewardingCoins(premiumPurchasedArgs.CoinsReward));

		_rewardingRunesCoroutine = StartCoroutine(RewardingRunes(premiumPurchasedArgs.RunesReward));

        var rectTransform = GetComponent<RectTransform>();

		// Only x changes to the unlimited-energy offset; y is carried over from the current
		// position.
		rectTransform.anchoredPosition =
			new Vector2(_unlimitedEnergyAnchoredPositionX, rectTransform.anchoredPosition.y);
    }

    private void OnBonusChestReward(BonusChestRewardArgs bonusChestRewardArgs)
    {
        // Bonus chest rewards skip the count-up animation and are reported at once.
        if (OnCoinsRewarded != null)
		{
			OnCoinsRewarded(bonusChestRewardArgs.Coins);
		}

		if (OnRunesRewarded != null)
		{
			OnRunesRewarded(bonusChestRewardArgs.Runes);
		}
    }

	private IEnumerator RewardingCoins(int amount)
	{
		WaitForSeconds delay = new WaitForSeconds(0.05f);

		// Shows inventory coins plus i, e.g. with 100 coins and amount 3 the text reads 101, 102,
		// 103 at 0.05 s steps before the event fires; an amount of zero or less skips the loop and
		// fires straight away.
		for (int i = 1; i <= amount; i++)
		{
			_coinsText.text = (Inventory.Instance.Coins + i).ToString();

			yield return delay;
		}

		RewardCoinsFinalize(amount);
	}

	private void RewardCoinsFinalize(int amount)
	{
		if (OnCoinsRewarded != null)
		{
			OnCoinsRewarded(amount);
		}

		_rewardingCoinsCoroutine = null;
	}

	private IEnumerator RewardingRunes(int amount)
	{
		WaitForSeconds delay = new WaitForSeconds(0.1f);

		for (int i = 1; i <= amount; i++)
		{
			_runesText.text = (Inventory.Instance.Runes + i).ToString();

			yield return delay;
		}

		RewardRunesFinalize(amount);
	}

	private void RewardRunesFinalize(int amount)
	{
		if (OnRunesRewarded != null)
		{
			OnRunesRewarded(amount);
		}

		_rewardingRunesCoroutine = null;
	}

	private void OnEnergyItemPurchased(EnergyItemPurchasedArgs energyItemPurchasedArgs)
    {
		var rectTransform = GetComponent<RectTransform>();

		rectTransform.anchoredPosition =
			new Vector2(_unlimitedEnergyAnchoredPositionX, rectTransform.anchoredPosition.y);
    }

    private void Start()
    {
        UpdateCoins();

		UpdateRunes();

		if (EnergyManager.Instance.UnlimitedEnergy)
		{
			var rectTransform = GetComponent<RectTransform>();

			rectTransform.anchoredPosition =
				new Vector2(_unlimitedEnergyAnchoredPositionX, rectTransform.anchoredPosition.y);
		}
    }

	private void UpdateCoins()
    {
        _coinsText.text = Inventory.Instance.Coins.ToString();
    }

	private void UpdateRunes()
	{
		_runesText.text = Inventory.Instance.Runes.ToString();
	}

	#endregion

	#region Protected Methods

	#endregion

	#region Public Methods

	#endregion
}
