/*
 * Fills the skills screen rows from SkillsManager and handles buying. Awake maps each Skills value
 * to its row, Start draws every row once, and BuySkill checks the rune price, buys through
 * SkillsManager and redraws only the bought row. The info button flips all rows between their
 * normal view and their info text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISkillsScreen : MonoBehaviour
{
	[SerializeField]
	private UISkill _healthUISkill;

	[SerializeField]
	private UISkill _meleeUISkill;

	[SerializeField]
	private UISkill _rangedUISkill;

    [SerializeField]
    private UISkill _rangedAmountUISkill;

	[SerializeField]
	private UISkill _bonusUISkill;

	[SerializeField]
	private UISkill _coinsUISkill;

	[SerializeField]
	private Sprite _learnedSkillIcon;

	[SerializeField]
	private Sprite _unlearnedSkillIcon;

	private Dictionary<Skills, UISkill> UISkills { get; set; }

	private bool _skillsInfoIsActive;

	private void Awake()
	{
		var dictionary = new Dictionary<Skills, UISkill>();

		dictionary.Add(Skills.Health, _healthUISkill);

		dictionary.Add(Skills.Melee, _meleeUISkill);

		dictionary.Add(Skills.Ranged, _rangedUISkill);

        dictionary.Add(Skills.RangedAmount, _rangedAmountUISkill);

		dictionary.Add(Skills.Bonus, _bonusUISkill);

		dictionary.Add(Skills.Coins, _coinsUISkill);

		UISkills = dictionary;
	}

	private void Start()
	{
		foreach (var pair in UISkills)
		{
			SetUISkill(pair.Value, pair.Key);
		}
	}

	private void SetUISkill(UISkill uiSkill, Skills skill)
	{
		int currentLevel = SkillsManager.Instance.Skills[skill].CurrentLevel;

        // All icons are reset first so a redraw never keeps learned sprites from an earlier state.
        foreach (var levelIcon in uiSkill.LevelIcons)
        {
            levelIcon.GetComponent<Image>().sprite = _unlearnedSkillIcon;
        }

		for (int i = 0; i < currentLevel; ++i)
		{
			uiSkill.LevelIcons[i].GetComponent<Image>().sprite = _learnedSkillIcon;
		}
		
        // Values is indexed by level, so the current value is Values[currentLevel]; health is
        // shown doubled, e.g. a stored 50 reads as 100.
        float currentValue = SkillsManager.Instance.Skills[skill].Values[currentLevel];

		if (skill == Skills.Health)
		{
			currentValue = currentValue*2;
		}
        
		uiSkill.CurrentValue.text = uiSkill.CurrentValueFormat != string.Empty ? 
			string.Format(uiSkill.CurrentValueFormat, currentValue) : currentValue.ToString();

        if (currentLevel < SkillsManager.Instance.Skills[skill].MaxLevel)
        {
			if (uiSkill.ValueFormat != string.Empty)
			{
				// For most skills the next-value text is the gain over the current level; Bonus
				// and Coins instead show the next level's full value. With health values 50 and 60
				// at level 0, the gain is 10 and displays as 20.
				var val = SkillsManager.Instance.Skills[skill].Values[currentLevel + 1] - SkillsManager.Instance.Skills[skill].Values[currentLevel];

				switch (skill)
				{
					case Skills.Health:
						val = val * 2;
						break;
                    case Skills.Bonus:
                        val = SkillsManager.Instance.Skills[skill].Values[currentLevel + 1];
					    break;
					case Skills.Coins:
						val = SkillsManager.Instance.Skills[skill].Values[currentLevel + 1];
						break;
					case Skills.Melee:
						break;
					case Skills.Ranged:
						break;
					case Skills.RangedAmount:
						break;
					default:
						// A skill not listed in this switch throws, so every Skills value needs a
						// case.
						throw new ArgumentOutOfRangeException("skill", skill, null);
				}				

				uiSkill.NextValue.text = string.Format(uiSkill.ValueFormat, val);
			}
			else
			{
				// Without a ValueFormat the absolute next value is shown, not the gain.
				uiSkill.NextValue.text = SkillsManager.Instance.Skills[skill].Values[currentLevel + 1].ToString();
			}

			uiSkill.NextCost.text = SkillsManager.Instance.Skills[skill].Costs[currentLevel + 1].ToString();
		}
        else
        {
            uiSkill.NextValue.text = string.Empty;

			uiSkill.NextCost.text = string.Empty;

            uiSkill.BuyButton.gameObject.SetActive(false);

            uiSkill.MaxText.gameObject.SetActive(true);
        }
	}

	public void BuySkill(int skillsIndex)
	{
		// skillsIndex is cast directly to Skills, so it must be the integer value of a defined
		// member.
		var skill = (Skills)skillsIndex;

		int newLevel = SkillsManager.Instance.Skills[skill].CurrentLevel + 1;

		// The price is read at the level being bought; too few runes opens the not-enough-runes
		// popup and buys nothing.
		if (Inventory.Instance.Runes < SkillsManager.Instance.Skills[skill].Costs[newLevel])
		{
			UINotEnoughRunes.Instance.Toggle(true);

			return;
		}

		SkillsManager.Instance.BuySkill(skill);

		SetUISkill(UISkills[skill], skill);
	}

	public void OnSkillsInfoButtonClick()
	{
		foreach (var uiSkill in UISkills)
		{
			// With the flag false the first click hides each default wrap and shows its info text;
			// the flag then flips so the next click reverses it.
			uiSkill.Value.DefaultWrap.SetActive(_skillsInfoIsActive);

			uiSkill.Value.InfoText.SetActive(!_skillsInfoIsActive);
		}

		_skillsInfoIsActive = !_skillsInfoIsActive;
	}
}
