/*
 * Serializable bundle of the UI references for one skill row, set in the inspector and exposed
 * read-only for UISkillsScreen to fill in.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UISkill
{
	[SerializeField]
	private Text _currentValue;

	[SerializeField]
	private Text _nextValue;

	/// <summary>
	/// One icon per level; UISkillsScreen marks the first CurrentLevel of them learned, so there
	/// must be at least that many icons.
	/// </summary>
	[SerializeField]
	private GameObject[] _levelIcons;

	[SerializeField]
	private Text _nextCost;

	[SerializeField]
	private Button _buyButton;

	[SerializeField]
	private Text _maxText;

	/// <summary>
	/// Format strings for string.Format with the value as {0}; an empty string makes the screen
	/// print the number with ToString instead.
	/// </summary>
	[SerializeField]
	private string _currentValueFormat;

	[SerializeField]
	private string _valueFormat;

	[SerializeField]
	private GameObject _defaultWrap;

	[SerializeField]
	private GameObject _infoText;

	public Text CurrentValue
	{
		get { return _currentValue; }
	}

	public Text NextValue
	{
		get { return _nextValue; }
	}

	public GameObject[] LevelIcons
	{
		get { return _levelIcons; }
	}

	public Text NextCost
	{
		get { return _nextCost; }
	}

	public Button BuyButton
	{
		get { return _buyButton; }
	}

	public string ValueFormat
	{
		get { return _valueFormat; }
	}

	public Text MaxText
	{
		get { return _maxText; }
	}

	public string CurrentValueFormat
	{
		get { return _currentValueFormat; }
	}

	public GameObject DefaultWrap
	{
		get { return _defaultWrap; }
	}

	public GameObject InfoText
	{
		get { return _infoText; }
	}
}
