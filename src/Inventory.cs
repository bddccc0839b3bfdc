/*
 * Holds the player's persistent coin and rune totals in PlayerPrefs, plus per-run counts of coins
 * and runes collected, and updates both from static events. Every write to Coins or Runes stores
 * the value under its key and raises an updated event. When the total drops, it also raises a
 * spent event carrying the difference. Awake loads the saved totals, defaulting to 100 coins and
 * 10 runes.
 */
using System;
using UnityEngine;

public class Inventory : Singleton<Inventory>
{
	public static event Action OnRespawnedRunes;
	public static event Action<RespawnCostChangedArgs> OnRespawnCostChanged;
	public static event Action<InventorySpentArgs> OnCoinsSpent;
	public static event Action<InventorySpentArgs> OnRunesSpent;
	public static event Action OnCoinAmountUpdated;
	public static event Action OnRuneAmountUpdated;
	public static event Action OnCoinsUpdated;
	public static event Action OnRunesUpdated;

	public int CollectedCoinsAmount { get; private set; }
	public int CollectedCoinsMultipliedAmount
	{
		get
		{
			// The multiplier comes from the Coins skill's value table at its current level. The
			// cast truncates: 7 coins at 1.5 gives (int)10.5 = 10.
			float multiplier = Singleton<SkillsManager>.Instance.Skills[Skills.Coins].Values[Singleton<SkillsManager>.Instance.Skills[Skills.Coins].CurrentLevel];
			return (int)(CollectedCoinsAmount * multiplier);
		}
	}

	public int CollectedRunesAmount { get; private set; }

	public const int RespawnRunesCostDefault = 1;
	private int _respawnRunesCost;

	private int _coins;
	public int Coins
	{
		get
		{
			return _coins;
		}
		set
		{
			// Only decreases raise OnCoinsSpent, with the positive amount removed. For example,
			// going from 50 to 30 reports 20.
			if (value < _coins)
			{
				if (OnCoinsSpent != null)
				{
					OnCoinsSpent(new InventorySpentArgs(_coins - value));
				}
			}
			_coins = value;
			// This only stages the value. In this class, only the reward handlers call
			// PlayerPrefs.Save.
			PlayerPrefs.SetInt(_coinsPlayerPrefsKey, _coins);
			if (OnCoinsUpdated != null)
			{
				OnCoinsUpdated();
			}
		}
	}

	private int _runes;
	public int Runes
	{
		get
		{
			return _runes;
		}
		set
		{
			if (value < _runes)
			{
				if (OnRunesSpent != null)
				{
					OnRunesSpent(new InventorySpentArgs(_runes - value));
				}
			}
			_runes = value;
			PlayerPrefs.SetInt(_runesPlayerPrefsKey, _runes);
			if (OnRunesUpdated != null)
			{
				OnRunesUpdated();
			}
		}
	}

	string _coinsPlayerPrefsKey = "Coins";
	string _runesPlayerPrefsKey = "Runes";
	void OnEnable()
	{
		Collectible.OnCoinCollected += OnCoinCollected;
		// Both events run the same handler, so each raised event adds one to the run's count.
		Collectible.OnCoinPreCollected += OnCoinCollected;
		Chest.OnRuneCollected += OnRuneCollected;
		LevelManager.OnLevelCompleted += OnLevelCompleted;
		UIMainMenuCommon.OnCoinsRewarded += OnCoinsRewarded;
		UIMainMenuCommon.OnRunesRewarded += OnRunesRewarded;
		Chest.OnOpenedBefore += ChestOnOpenedBefore;
		HUDUIManager.OnRespawnRunesClick += OnRespawnRunesClick;
	}

	void OnDisable()
	{
		Collectible.OnCoinCollected -= OnCoinCollected;
		Collectible.OnCoinPreCollected -= OnCoinCollected;
		Chest.OnRuneCollected -= OnRuneCollected;
		LevelManager.OnLevelCompleted -= OnLevelCompleted;
		UIMainMenuCommon.OnCoinsRewarded -= OnCoinsRewarded;
		UIMainMenuCommon.OnRunesRewarded -= OnRunesRewarded;
		Chest.OnOpenedBefore -= ChestOnOpenedBefore;
		HUDUIManager.OnRespawnRunesClick -= OnRespawnRunesClick;
	}

	void Start()
	{
		_respawnRunesCost = RespawnRunesCostDefault;
	}

	void OnRespawnRunesClick()
	{
		// This deducts the cost set in Start, which is 1. Going through the setter also raises
		// OnRunesSpent.
		Runes -= _respawnRunesCost;
		if (OnRespawnedRunes != null)
		{
			OnRespawnedRunes();
		}
		if (OnRespawnCostChanged != null)
		{
			// After a respawn the announced cost is 0.
			OnRespawnCostChanged(new RespawnCostChangedArgs(0));
		}
	}

	private void ChestOnOpenedBefore()
	{
		// An already-opened chest still adds one to this run's collected runes, without touching
		// the saved Runes total.
		OnRuneCollected();
	}

	public void RuneAddN(int n)
	{
		OnRunesRewarded(n);
	}
	void OnRunesRewarded(int amount)
	{
		Runes += amount;
		PlayerPrefs.Save();
	}

	void OnCoinsRewarded(int amount)
	{
		Coins += amount;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Adds both amounts, and saves once in each handler.
	/// </summary>
	public void GetTreasure(int coin, int rune)
	{
		OnCoinsRewarded(coin);
		OnRunesRewarded(rune);
	}

	void OnLevelCompleted(LevelCompletedActionArgs levelCompletedActionArgs)
	{
		// The earlier result is read from keys indexed by LevelNumber - 1, defaulting to 0, and
		// only an improvement is added. For example, a stored 5 with a new 8 adds 3 coins, while a
		// new 4 adds nothing.
		int previousCoinsResult = PlayerPrefs.GetInt(String.Format("LevelResults.{0}.CoinsResult", levelCompletedActionArgs.LevelNumber - 1), 0);
		int previousRunesResult = PlayerPrefs.GetInt(String.Format("LevelResults.{0}.RunesResult", levelCompletedActionArgs.LevelNumber - 1), 0);

		int deltaCoins = levelCompletedActionArgs.CoinsResult - previousCoinsResult;
		int deltaRunes = levelCompletedActionArgs.RunesResult - previousRunesResult;

		if (deltaCoins > 0)
		{
			Coins += deltaCoins;
		}

		if (deltaRunes > 0)
		{
			Runes += deltaRunes;
		}
	}


    void OnCoinCollected()
    {
		// This is a per-run count only; Coins is not changed here.
		CollectedCoinsAmount++;
		if (OnCoinAmountUpdated != null)
		{
			OnCoinAmountUpdated();
		}
    }

    void OnRuneCollected()
    {
		CollectedRunesAmount++;
		if (OnRuneAmountUpdated != null)
		{
			OnRuneAmountUpdated();
		}
     }

	protected override void Awake()
	{
		base.Awake();
		// Assigning through the properties writes the loaded values back and raises OnCoinsUpdated
		// and OnRunesUpdated for any subscribers that are already listening.
		Coins = PlayerPrefs.GetInt(_coinsPlayerPrefsKey, 100);
		Runes = PlayerPrefs.GetInt(_runesPlayerPrefsKey, 10);
	}
}

public class InventorySpentArgs
{
	/// <summary>
	/// Delta is the positive amount removed from a total.
	/// </summary>
	public InventorySpentArgs(int delta)
	{
		Delta = delta;
	}
	public int Delta { get; private set; }
}

public struct RespawnCostChangedArgs
{
	public int Cost { get; private set; }
	/// <summary>
	/// Chaining to this() lets the struct's auto-property be assigned in the constructor.
	/// </summary>
	public RespawnCostChangedArgs(int cost) : this()
	{
		Cost = cost;
	}
}
