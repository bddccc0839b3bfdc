/*
 * Applies inspector debug toggles at startup. Awake can wipe all PlayerPrefs and then write a
 * chosen level-map start index. Start can add 1000 coins and 500 runes to the inventory. The
 * bonus-chest flag is only exposed here as a read-only property.
 */
using UnityEngine;

public class DebugManager : Singleton<DebugManager>
{
    [SerializeField] private bool _playerPrefsDeleteAll;
    [SerializeField] private bool _levelMapOverrideStartPosition = false;
    [SerializeField] private int _levelMapOverrideStarPositionIndex = 0;
    [SerializeField] private bool _bonusChest1MinRestore = false;
    public bool BonusChest1MinRestore
    {
        get => _bonusChest1MinRestore;
    }
    [SerializeField] private bool _addCoinsAndRunesOnStart = false;
    protected override void Awake()
    {
        base.Awake();

        // The wipe runs before the start-index override, so the override value is the one that
        // remains saved.
        if (_playerPrefsDeleteAll == true)
        {
            PlayerPrefs.DeleteAll();
        }

        if (_levelMapOverrideStartPosition == true)
        {
            DebugOverrideStartPosition();
        }
    }
    private void Start()
    {
        if (_addCoinsAndRunesOnStart == true)
        {
            AddCoinsAndRunes();
        }
    }
    private void AddCoinsAndRunes()
    {
        Singleton<Inventory>.Instance.Coins += 1000;
        Singleton<Inventory>.Instance.Runes += 500;
    }
    private void DebugOverrideStartPosition()
    {
        // The key is deleted first; SetInt then stores the inspector index under the same key.
        PlayerPrefs.DeleteKey("CurrentLevelMapPositionIndex");
        PlayerPrefs.SetInt("CurrentLevelMapPositionIndex", _levelMapOverrideStarPositionIndex);
    }
}
