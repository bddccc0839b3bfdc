/*
 * Holds the level names assigned in the inspector and the fixed level-index ranges that group
 * levels into three seasons.
 */
using UnityEngine;

public struct LevelIdRange

{
    public int min;
    public int max;

    public LevelIdRange(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
}

public class LevelNames : Singleton<LevelNames>
{
    [SerializeField]
    private string[] _levelNames;

    public string[] Names
    {
        get { return _levelNames; }
    }

    /// <summary>
    /// Bounds are inclusive: 0–14, 15–29 and 30–44.
    /// </summary>
    public static LevelIdRange[] SeasonsLevelIdRanges = new LevelIdRange[3] { new LevelIdRange(0, 14), new LevelIdRange(15, 29), new LevelIdRange(30, 44) };
}
