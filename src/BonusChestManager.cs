/*
 * Keeps the chest's ready flag, ad-used flag, seven-day reward cycle and restore start time in
 * PlayerPrefs, so they survive a restart. Opening a ready chest pays the current day's reward
 * through OnReward and moves to the next day. Unless an ad was used, it also stores a new start
 * time and starts a countdown. That countdown checks once a second and calls SetReady when
 * RestoreDateTime passes, which also clears the ad flag. Watching the ad makes the chest ready at
 * once and opens it through BonusChest.
 */
using UnityEngine;
using System;
using System.Collections;

public class BonusChestManager : Singleton<BonusChestManager>
{
	public float RestoreHours;

	private const float RunesRewardChangePercentage = 100;

	public static event Action<BonusChestRewardArgs> OnReward;
	public static event Action OnReady;

	public bool IsReady { get; private set; }
	public bool AdShown { get; private set; }

	private const string BonusChestRestoreStartDateTimePlayerPrefsKey = "BonusChestRestoreStartDateTime";
	public DateTime RestoreDateTime { get; private set; }

	private Coroutine _checkingRestoreCoroutine;

	public static event Action OnInitRestore;

	private const string BonusChestIsReadyPlayerPrefsKey = "BonusChestIsReady";
	private const string BonusChestAdShownPlayerPrefsKey = "BonusChestAdShown";
	private const string BonusChestDayNumberPlayerPrefsKey = "BonusChestDayNumber";

	private void OnEnable()
	{
		BonusChest.OnBonusChestOpened += OnBonusChestOpened;
		UnityAdsManager.OnBonusChestAdShown += OnBonusChestAdShown;
	}

	private void OnDisable()
	{
		BonusChest.OnBonusChestOpened -= OnBonusChestOpened;
		UnityAdsManager.OnBonusChestAdShown -= OnBonusChestAdShown;
	}

	protected override void Awake()
	{
		base.Awake();

		InitAdShown();
		InitReady();

		// A chest that is still recovering resumes its countdown from the stored start time.
		if (!IsReady)
			InitRestore();
	}

	private void InitAdShown()
	{
		AdShown = Convert.ToBoolean(PlayerPrefs.GetInt(BonusChestAdShownPlayerPrefsKey, 0));
	}

	private void InitReady()
	{
		// Stored as an int, where any nonzero value reads as true; the default of 1 means a first
		// run starts with the chest ready.
		IsReady = Convert.ToBoolean(PlayerPrefs.GetInt(BonusChestIsReadyPlayerPrefsKey, 1));
	}

	private void InitRestore()
	{
		var startDate = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(BonusChestRestoreStartDateTimePlayerPrefsKey)));
		// When the debug flag BonusChest1MinRestore is set, the wait is one minute instead of
		// RestoreHours.
		RestoreDateTime = DebugManager.Instance.BonusChest1MinRestore ? startDate.AddMinutes(1) : startDate.AddHours(RestoreHours);
		_checkingRestoreCoroutine = StartCoroutine(CheckingRestore());

		if (OnInitRestore != null)
			OnInitRestore.Invoke();
	}

	private IEnumerator CheckingRestore()
	{
		var delay = new WaitForSeconds(1);
		while (DateTime.Now < RestoreDateTime)
			yield return delay;

		SetReady();
		_checkingRestoreCoroutine = null;
	}

	private void OnBonusChestAdShown()
	{
		SetReady();
		PlayerPrefs.SetInt(BonusChestAdShownPlayerPrefsKey, 1);
		AdShown = true;

		// Steps the day back by one, with 1 wrapping to 7, because the opening that follows moves
		// it forward again: on day 4 the ad sets 3, the opening pays day 3 and stores 4.
		var dayNumber = PlayerPrefs.GetInt(BonusChestDayNumberPlayerPrefsKey, 1);

		if (dayNumber > 1)
			PlayerPrefs.SetInt(BonusChestDayNumberPlayerPrefsKey, dayNumber - 1);
		else
			PlayerPrefs.SetInt(BonusChestDayNumberPlayerPrefsKey, 7);

		// SetReady has already made IsReady true, so this click opens the chest; AdShown is true
		// by then, so that opening starts no new countdown.
		BonusChest.Instance.OnClick();
	}

	private void SetReady()
	{
		PlayerPrefs.SetInt(BonusChestIsReadyPlayerPrefsKey, 1);
		IsReady = true;
		PlayerPrefs.SetInt(BonusChestAdShownPlayerPrefsKey, 0);
		AdShown = false;

		if (OnReady != null)
			OnReady.Invoke();
	}

	private void OnBonusChestOpened()
	{
		PlayerPrefs.SetInt(BonusChestIsReadyPlayerPrefsKey, 0);
		IsReady = false;

		var dayNumber = PlayerPrefs.GetInt(BonusChestDayNumberPlayerPrefsKey, 1);
		var coinsReward = 0;
		var runesReward = 0;

		switch (dayNumber)
		{
			case 1:
			default:
				coinsReward = 10;
				runesReward = 0;
				break;
			case 2:
				coinsReward = 20;
				runesReward = 0;
				break;
			case 3:
				coinsReward = 30;
				runesReward = 0;
				break;
			case 4:
				coinsReward = 40;
				runesReward = 1;
				break;
			case 5:
				coinsReward = 50;
				runesReward = 1;
				break;
			case 6:
				coinsReward = 60;
				runesReward = 2;
				break;
			case 7:
				coinsReward = 70;
				runesReward = 2;
				break;
		}

		// Days run from 1 to 7 and then wrap to 1. Any stored value outside that range pays like
		// day 1 and is stored as that value plus one.
		if (dayNumber != 7)
			PlayerPrefs.SetInt(BonusChestDayNumberPlayerPrefsKey, dayNumber + 1);
		else
			PlayerPrefs.SetInt(BonusChestDayNumberPlayerPrefsKey, 1);

		if (OnReward != null)
			OnReward.Invoke(new BonusChestRewardArgs(coinsReward, runesReward));

		// After an ad opening the stored start time stays as it was, so the chest becomes ready at
		// the restore time already set.
		if (!AdShown)
		{
			PlayerPrefs.SetString(BonusChestRestoreStartDateTimePlayerPrefsKey, DateTime.Now.ToBinary().ToString());
		
			InitRestore();
		}
	}

	private void GetReward()
	{
		var dayNumber = PlayerPrefs.GetInt(BonusChestDayNumberPlayerPrefsKey, 1);
		var coinsReward = 0;
		var runesReward = 0;

		switch (dayNumber)
		{
			case 1:
			default:
				coinsReward = 100;
				runesReward = 0;
				break;
			case 2:
				coinsReward = 200;
				runesReward = 0;
				break;
			case 3:
				coinsReward = 300;
				runesReward = 0;
				break;
			case 4:
				coinsReward = 100;
				runesReward = 1;
				break;
			case 5:
				coinsReward = 200;
				runesReward = 2;
				break;
			case 6:
				coinsReward = 300;
				runesReward = 3;
				break;
			case 7:
				coinsReward = 500;
				runesReward = 5;
				break;
		}
		
		if (OnReward != null)
			OnReward.Invoke(new BonusChestRewardArgs(coinsReward, runesReward));
	}
}
