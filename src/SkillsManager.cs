using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the skill tables set in the scene and keeps each skill's bought level in PlayerPrefs. The
/// MaxLevels of all skills add up to the 29 purchases of the BuyAllSkills achievement.
/// </summary>
public class SkillsManager : Singleton<SkillsManager>
{
	public static event Action OnSkillPurchased;

	[SerializeField] private SkillInfo _healthSkillInfo;
	[SerializeField] private SkillInfo _meleeSkillInfo;
	[SerializeField] private SkillInfo _rangedSkillInfo;
	[SerializeField] private SkillInfo _rangedAmountSkillInfo;
	[SerializeField] private SkillInfo _bonusSkillInfo;
	[SerializeField] private SkillInfo _coinsSkillInfo;

	/// <summary>
	/// Filled with the enum name, e.g. "MeleeSkillLevel". Renaming a Skills value drops its saved
	/// level.
	/// </summary>
	private const string SkillLevelPlayerPrefsKeyFormat = "{0}SkillLevel";

	// The enum is written global::Skills here because the property below has the same name.
	public Dictionary<Skills, SkillInfo> Skills { get; private set; }

	protected override void Awake()
	{
		base.Awake();

		Skills = new Dictionary<Skills, SkillInfo>
		{
			{global::Skills.Health, _healthSkillInfo},
			{global::Skills.Melee, _meleeSkillInfo},
			{global::Skills.Ranged, _rangedSkillInfo},
			{global::Skills.RangedAmount, _rangedAmountSkillInfo},
			{global::Skills.Bonus, _bonusSkillInfo},
			{global::Skills.Coins, _coinsSkillInfo}
		};

		foreach (var pair in Skills)
		{
			pair.Value.CurrentLevel = PlayerPrefs.GetInt(string.Format(SkillLevelPlayerPrefsKeyFormat, pair.Key), 0);
		}
	}

	/// <summary>
	/// The caller checks the runes and the max level first (UISkillsScreen.BuySkill); this takes the
	/// next level's cost, raises and saves the level, then raises OnSkillPurchased.
	/// </summary>
	public void BuySkill(Skills skill)
	{
		int newLevel = Skills[skill].CurrentLevel + 1;

		Inventory.Instance.Runes -= Skills[skill].Costs[newLevel];

		Skills[skill].CurrentLevel = newLevel;
		PlayerPrefs.SetInt(string.Format(SkillLevelPlayerPrefsKeyFormat, skill), newLevel);

		if (OnSkillPurchased != null)
		{
			OnSkillPurchased();
		}
	}
}
