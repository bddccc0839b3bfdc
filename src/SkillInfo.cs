using System;
using UnityEngine;

/// <summary>
/// One skill's table from the Inspector. Values and Costs are indexed by level, so both need
/// MaxLevel + 1 entries: Values[0] is the value before any purchase and Costs[n] is the rune price of
/// level n (Costs[0] is never charged).
/// </summary>
[Serializable]
public class SkillInfo
{
	[SerializeField] private int _maxLevel;
	[SerializeField] private float[] _values;
	[SerializeField] private int[] _costs;

	public int MaxLevel { get { return _maxLevel; } }
	public float[] Values { get { return _values; } }
	public int[] Costs { get { return _costs; } }

	/// <summary>
	/// Bought level, loaded from and saved to PlayerPrefs by SkillsManager.
	/// </summary>
	public int CurrentLevel { get; set; }
}
