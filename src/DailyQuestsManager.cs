/*
 * Keeps three daily quests in PlayerPrefs, storing a type id and a progress count for each slot
 * index, and advances them from gameplay events. Awake rolls a new set when none is saved, then
 * loads the set. Start subscribes only the handlers for the loaded types and checks whether all
 * three quests are done. Each handler ends in IncrementDailyQuest, which clamps the count, saves
 * it and reports a quest reaching its goal. Once the whole set is complete, Reward pays runes,
 * rolls a new set and rewires the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lean;
using SmartLocalization;
using UnityEngine;

public class DailyQuestsManager : Singleton<DailyQuestsManager>
{
    #region Constants

    /// <summary>
    /// Keys are built per slot: slot 2 uses "DailyQuests[2].CurrentCount" and
    /// "CurrentDailyQuests[2].DailyQuestsTypeId".
    /// </summary>
    private const string DailyQuestCurrentCountPlayerPrefsFormat = "DailyQuests[{0}].CurrentCount";
    private const string CurrentDailyQuestDailyQuestsTypeIdPlayerPrefsFormat = "CurrentDailyQuests[{0}].DailyQuestsTypeId";
    private const int _dailyQuestsTotalCount = 3;
    private const int _rewardRunesAmount = 6;
    
    /// <summary>
    /// Indexed by DailyQuestType cast to int, so the eight entries must follow the enum's value
    /// order: a type whose value is 1 needs 100.
    /// </summary>
    private static readonly int[] _dailyQuestGoalCounts =
    {
        10,
        100,
        1,
        1,
        5,
        10,
        10,
        5
    };

    #endregion
    
    #region Fields
    
    public static event Action OnDailyQuestsCompleted;
    public static event Action OnDailyQuestsRewarded;
    private List<DailyQuest> _dailyQuests;
    public static event Action<DailyQuestCompletedArgs> OnDailyQuestCompleted;
    /// <summary>
    /// Set by the fail handlers and read when the goal trigger fires.
    /// </summary>
    private bool _playerDamaged;
    private bool _enemyKilled;
    /// <summary>
    /// Set only by CheckDailyQuestsCompleted and cleared by Reward; it gates Reward.
    /// </summary>
    private bool _dailyQuestsCompleted;

    #endregion
    
    #region Properties

    public static int[] DailyQuestGoalCounts => _dailyQuestGoalCounts;
    public List<DailyQuest> DailyQuests => _dailyQuests;

    #endregion

    #region MonoBehavior handling
    
    protected override void Awake()
    {
        // Base Awake runs first, and the saved set must exist before InitDailyQuests reads it.
        base.Awake();
        CheckNoDailyQuests();
        InitDailyQuests();
    }

    private void OnDisable()
    {
        // Removing a handler that was never added is a no-op for C# events, so every handler is
        // removed whatever types the current set uses.
        Health.OnEnemyDeath -= IncrementKillEnemiesDailyQuest;
        Health.OnEnemyDeath -= FailNoEnemyDeathFinishDailyQuest;
        DealDamage.OnPlayerTakeDamage -= FailNoPlayerDamageDailyQuest;
        ThrowDealDamage.OnEnemyPickupHit -= IncrementEnemyPickupHitsDailyQuest;
        PlayerMove.OnJumpOnEnemyHead -= IncrementJumpOnEnemyHeads;
        RangedAxe.OnRangedEnemyHit -= IncrementRangedEnemyHits;
        EnemyAI.OnFlyingDeath -= IncrementKillFlyigEnemies;
        Goal.OnGoalTriggerEnter -= SuccessNoPlayerDamageDailyQuest;
        Goal.OnGoalTriggerEnter -= SuccessNoEnemyDeathFinishDailyQuest;
        LevelManager.OnLevelCompleted -= IncrementCollectedCoins;
    }

    #endregion
    
    #region Public methods
    
    public string DailyQuestNameLocalized(DailyQuestType dailyQuestType)
    {
        // A type with value 3 gives the key "daily_quests.3", which is looked up through
        // SmartLocalization's LanguageManager.
        string key = string.Format(LocalizedKeyDailyQuestFormat, (int)dailyQuestType);
        return LanguageManager.Instance.GetTextValue(key);
    }

    #endregion
    
    #region Private methods

    private void Start()
    {
        TrackDailyQuests();
        // Completion is checked only here and never after an increment, so a set finished
        // mid-session raises OnDailyQuestsCompleted the next time this component starts.
        CheckDailyQuestsCompleted();
    }

    public void Reward()
    {
        if (!_dailyQuestsCompleted)
            return;
        
        // Grants 6 runes, then rolls three new types with counts of 0 and reloads them before
        // resubscribing.
        Singleton<Inventory>.Instance.Runes += _rewardRunesAmount;
        GenerateQuests();
        InitDailyQuests();
        // The old set's handlers go, the new set's are added.
        OnDisable();
        TrackDailyQuests();
        _dailyQuestsCompleted = false;
        OnDailyQuestsRewarded?.Invoke();
    }
    
    private void CheckDailyQuestsCompleted()
    {
        // Counts the quests at or above their goal; all three must be there for the set to be
        // complete.
        int completedCount = _dailyQuests.Count(dailyQuest => dailyQuest.CurrentCount >= dailyQuest.GoalCount);

        if (completedCount >= _dailyQuestsTotalCount)
        {
            _dailyQuestsCompleted = true;
            OnDailyQuestsCompleted?.Invoke();
        }
        
    }
    private void TrackDailyQuests()
    {
        // Each type subscribes its own handlers, and GenerateQuests picks distinct types, so no
        // handler is added twice for one set.
        foreach (DailyQuest dailyQuest in DailyQuests)
        {
            switch (dailyQuest.DailyQuestType)
            {
                case DailyQuestType.KillEnemies:
                    Health.OnEnemyDeath += IncrementKillEnemiesDailyQuest;
                    break;
                case DailyQuestType.CollectCoins:
                    LevelManager.OnLevelCompleted += IncrementCollectedCoins;
                    break;
                case DailyQuestType.NoPlayerDamageFinish:
                    DealDamage.OnPlayerTakeDamage += FailNoPlayerDamageDailyQuest;
                    Goal.OnGoalTriggerEnter += SuccessNoPlayerDamageDailyQuest;
                    break;
                case DailyQuestType.NoEnemyDeathFinish:
                    Health.OnEnemyDeath += FailNoEnemyDeathFinishDailyQuest;
                    Goal.OnGoalTriggerEnter += SuccessNoEnemyDeathFinishDailyQuest;
                    break;
                case DailyQuestType.PickupEnemyHits:
                    ThrowDealDamage.OnEnemyPickupHit += IncrementEnemyPickupHitsDailyQuest;
                    break;
                case DailyQuestType.JumpOnEnemyHeads:
                    PlayerMove.OnJumpOnEnemyHead += IncrementJumpOnEnemyHeads;
                    break;
                case DailyQuestType.RangedEnemyHits:
                    RangedAxe.OnRangedEnemyHit += IncrementRangedEnemyHits;
                    break;
                case DailyQuestType.KillFlyingEnemies:
                    EnemyAI.OnFlyingDeath += IncrementKillFlyigEnemies;
                    break;
                // A stored type id outside the enum's named cases throws here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    private void IncrementCollectedCoins(LevelCompletedActionArgs levelCompletedActionArgs)
    {
        // The level's coin result arrives as the amount, so one completed level can add many coins
        // at once.
        IncrementDailyQuest(DailyQuestType.CollectCoins, levelCompletedActionArgs.CoinsResult);
    }

    private void SuccessNoEnemyDeathFinishDailyQuest()
    {
        // This counts only when no real enemy died earlier, since FailNoEnemyDeathFinishDailyQuest
        // ignores NonEnemy deaths.
        if (_enemyKilled)
            return;
        Debug.Log("SuccessNoEnemyDeathFinishDailyQuest");
        IncrementDailyQuest(DailyQuestType.NoEnemyDeathFinish);
    }

    private void SuccessNoPlayerDamageDailyQuest()
    {
        if (_playerDamaged)
            return;
        IncrementDailyQuest(DailyQuestType.NoPlayerDamageFinish);
    }

    private void IncrementKillFlyigEnemies()
    {
        IncrementDailyQuest(DailyQuestType.KillFlyingEnemies);
    }

    private void IncrementRangedEnemyHits()
    {
        IncrementDailyQuest(DailyQuestType.RangedEnemyHits);
    }

    private void IncrementDailyQuest(DailyQuestType dailyQuestType, int amount = 1)
    {
        int dailyQuestIndex = GetDailyQuestIndex(dailyQuestType);
        // Throws when the type sits in none of the three slots.
        if (dailyQuestIndex == -1)
            throw new Exception("dailyQuestIndex error");

        // Finished quests are left alone, so OnDailyQuestCompleted fires at most once per quest.
        if (_dailyQuests[dailyQuestIndex].CurrentCount >= _dailyQuests[dailyQuestIndex].GoalCount)
            return;
        
        // The count is clamped to 0..goal: with a goal of 100, a count of 95 and 12 coins, the
        // saved count is 100 and the completion event fires.
        _dailyQuests[dailyQuestIndex].CurrentCount =
            Mathf.Clamp(_dailyQuests[dailyQuestIndex].CurrentCount + amount, 0, _dailyQuests[dailyQuestIndex].GoalCount);

        string key = string.Format(DailyQuestCurrentCountPlayerPrefsFormat, dailyQuestIndex);
        
        PlayerPrefs.SetInt(key, _dailyQuests[dailyQuestIndex].CurrentCount);

        if (_dailyQuests[dailyQuestIndex].CurrentCount == _dailyQuests[dailyQuestIndex].GoalCount)
            OnDailyQuestCompleted?.Invoke(new DailyQuestCompletedArgs(dailyQuestType));
    }

    private void IncrementJumpOnEnemyHeads()
    {
        IncrementDailyQuest(DailyQuestType.JumpOnEnemyHeads);
    }

    private void IncrementEnemyPickupHitsDailyQuest()
    {
        IncrementDailyQuest(DailyQuestType.PickupEnemyHits);
    }

    private void FailNoPlayerDamageDailyQuest(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        _playerDamaged = true;
    }

    private void FailNoEnemyDeathFinishDailyQuest(EnemyDeathActionArgs enemyDeathActionArgs)
    {
        if (enemyDeathActionArgs.NonEnemy)
            return;
        _enemyKilled = true;
    }

    private int GetDailyQuestIndex(DailyQuestType dailyQuestType)
    {
        // Scans the three slots in order and returns the first match, or -1 when none matches.
        for (int i = 0; i < _dailyQuestsTotalCount; i++)
        {
            if (_dailyQuests[i].DailyQuestType == dailyQuestType)
                return i;
        }

        return -1;
    }

    private void IncrementKillEnemiesDailyQuest(EnemyDeathActionArgs enemyDeathActionArgs)
    {
        if (enemyDeathActionArgs.NonEnemy)
            return;
        IncrementDailyQuest(DailyQuestType.KillEnemies);
    }

    private void InitDailyQuests()
    {
        _dailyQuests = new List<DailyQuest>();

        for (var i = 0; i < _dailyQuestsTotalCount; i++)
        {
            string key = string.Format(DailyQuestCurrentCountPlayerPrefsFormat, i);
            // Missing keys read as 0 for both the count and the type.
            var currentCount = PlayerPrefs.GetInt(key);
            string keyType = string.Format(CurrentDailyQuestDailyQuestsTypeIdPlayerPrefsFormat, i);
            var dailyQuestType = (DailyQuestType)PlayerPrefs.GetInt(keyType);
            // The goal comes from the table and not from PlayerPrefs, so changing the table
            // changes the goals of a saved set.
            var goalCount = _dailyQuestGoalCounts[(int)dailyQuestType];
            var dailyQuest = new DailyQuest(currentCount, goalCount, dailyQuestType);
            _dailyQuests.Add(dailyQuest);
        }
    }

    private void GenerateQuests()
    {
        // Candidate ids run 0..N-1 from the enum's name count, which assumes the enum values are
        // contiguous from 0 and also index _dailyQuestGoalCounts.
        int dailyQuestsTypesTotalCount = Enum.GetNames(typeof(DailyQuestType)).Length;
        List<int> dailyQuestsTypes = new List<int>();
        
        for (var i = 0; i < dailyQuestsTypesTotalCount; i++)
        {
            dailyQuestsTypes.Add(i);
        }

        for (int i = 0; i < _dailyQuestsTotalCount; i++)
        {
            // Random.Range with ints excludes the upper bound, and removing each pick keeps the
            // three slots distinct: with 8 types the picks come from 8, then 7, then 6 ids.
            var dailyQuestTypeId = dailyQuestsTypes[UnityEngine.Random.Range(0, dailyQuestsTypes.Count)];
            dailyQuestsTypes.Remove(dailyQuestTypeId);
            string keyType = string.Format(CurrentDailyQuestDailyQuestsTypeIdPlayerPrefsFormat, i);
            PlayerPrefs.SetInt(keyType, dailyQuestTypeId);
            string key = string.Format(DailyQuestCurrentCountPlayerPrefsFormat, i);
            // Each new slot starts at a count of 0.
            PlayerPrefs.SetInt(key, 0);
        }
    }

    private void CheckNoDailyQuests()
    {
        // Only slot 0's type key is checked, and its presence is taken to mean a whole set is
        // saved.
        string key = string.Format(CurrentDailyQuestDailyQuestsTypeIdPlayerPrefsFormat, 0);
        if (!PlayerPrefs.HasKey(key))
            GenerateQuests();
    }
    
    #endregion

    #region Constants

    private const string LocalizedKeyDailyQuestFormat = "daily_quests.{0}";
    
    #endregion
}
