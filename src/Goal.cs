/*
 * Level goal singleton. Start records this level as the last played and spends energy. Entering
 * the trigger only raises OnGoalTriggerEnter; completion runs when PlayerMove raises
 * OnLevelFinishEnd, which saves the coins collected through GetCoin and, if this level matches the
 * map's current position, advances the map. It then raises OnGoalEnter.
 */
using System;
using System.Collections;
using UnityEngine;

public class Goal : Singleton<Goal>
{
	public static string LastPlayedLevelIdPlayerPrefsKey = "LastPlayedLevelId";
	
	public static event Action OnLevelFinishedFirstTime;
	public static event Action OnGoalTriggerEnter;
	public static event Action<OnGoalEnterArgs> OnGoalEnter;
	
	[SerializeField]
	private int _currentLevelId;

	/// <summary>
	/// Names of coins picked up in this run, held in memory until the level finishes.
	/// </summary>
	private ArrayList Coins = new ArrayList();

	public int CurrentLevelId
	{
		get { return _currentLevelId; }
	}

	private void OnEnable()
	{
		PlayerMove.OnLevelFinishEnd += OnLevelFinishEnd;
	}

	private void OnDisable()
	{
		PlayerMove.OnLevelFinishEnd -= OnLevelFinishEnd;
	}

	private void Start()
	{
		PlayerPrefs.SetInt(LastPlayedLevelIdPlayerPrefsKey, _currentLevelId);
		
		Singleton<EnergyManager>.Instance.DecreaseEnergy();
	}

	private void OnLevelFinishEnd() //called when player finished a level
	{
		Cursor.visible = true;
		
		SaveCoins();
		
		// Only a level matching the map's current position index advances it, so replaying another
		// level does not.
		if (_currentLevelId == LevelMapManager.CurrentLevelMapPositionIndex)
		{
			LevelMapManager.IncrementCurrentLevelMapPositionIndex();
			
			if (OnLevelFinishedFirstTime != null)
				OnLevelFinishedFirstTime();
		}
		
		if (OnGoalEnter != null)
			OnGoalEnter(new OnGoalEnterArgs(_currentLevelId));
	}

	private void OnTriggerEnter()
	{
		if (OnGoalTriggerEnter != null)
		{
			OnGoalTriggerEnter();
		}
	}

	public void GetCoin(string name)
	{
		Coins.Add(name);
	}

	private void SaveCoins()
	{
		for (int i = 0; i < Coins.Count; i++)
		{
			// Key joins prefix, level id and coin name, e.g. level 3 and coin "A" give "Coin3A".
			string coinName = "Coin" + _currentLevelId + (string)Coins[i];
            PlayerPrefs.SetInt(coinName, 1); 
		}

		// Cleared so a later save does not write the same coins again.
		Coins.Clear();
	}
}

public class OnGoalEnterArgs
{
	public OnGoalEnterArgs(int currentLevelId)
	{
		CurrentLevelId = currentLevelId;
	}
	
	public int CurrentLevelId { get; private set; }
}
