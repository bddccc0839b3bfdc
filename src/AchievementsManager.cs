/*
 * Tracks twenty achievements by listening to static game events, raising each one's progress,
 * saving it in PlayerPrefs and reporting completed ones to the social platform. Awake builds the
 * table and loads saved progress and rewarded flags before OnEnable subscribes any handler that
 * indexes into it. Start then decides whether the achievements button should animate. OnEnable and
 * OnDisable add and remove the same handlers, attaching to the boss's zero-health event only on
 * the three boss levels. Most handlers funnel into IncrementAchievement, while a reward click
 * grants runes, marks the entry rewarded and refreshes the UI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class AchievementsManager : Singleton<AchievementsManager>
{
    /// <summary>
    /// Position matters: index 0, 1 and 2 map to the first, second and third boss in
    /// BossOnZeroHealth, and membership gates the boss health subscription.
    /// </summary>
    private readonly int[] _bossLevelIds = { 14, 29, 44 };
    
    /// <summary>
    /// Set by damage and enemy-death events and read when the goal is entered; nothing in this
    /// class sets them back to false.
    /// </summary>
    private bool _playerDamaged;
    private bool _enemyKilled;
    
    /// <summary>
    /// Replaced as a whole in InitAchievements; keyed by type so each handler touches exactly one
    /// entry.
    /// </summary>
    public Dictionary<AchievementsType, Achievement> Achievements { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        
        InitAchievements();
    }

    private void Start()
    {
        // Returns early inside the check if no UI manager instance exists.
        CheckRewardAvailable();
    }

    private void OnDisable()
    {
        // Mirrors OnEnable so a disabled manager leaves no handlers on these static events, which
        // would otherwise keep calling into it.
        Goal.OnLevelFinishedFirstTime -= OnLevelFinishedFirstTime;
        WeaponManager.OnWeaponPurchased -= OnWeaponPurchased;
        PlayerMeshStore.OnPurchased -= OnCharacterPurchased;
        SkillsManager.OnSkillPurchased -= OnSkillPurchased;
        Inventory.OnCoinsSpent -= OnCoinsSpent;
        Inventory.OnRunesSpent -= OnRunesSpent;
        DailyQuestsManager.OnDailyQuestCompleted -= OnDailyQuestCompleted;
        UnityAdsManager.OnRespawnAdShown -= OnRespawned;
        Inventory.OnRespawnedRunes -= OnRespawned;
        UnityAdsManager.OnAdFinished -= OnAdFinished;
        BonusChestManager.OnReward -= OnReward;
        Chest.OnRuneCollected -= OnRuneCollected;
        Health.OnEnemyDeath -= OnEnemyDeath;
        DealDamage.OnPlayerTakeDamage -= OnPlayerTakeDamage;
        Goal.OnGoalEnter -= OnGoalEnter;
        LevelManager.OnLevelStarAchievedFirstTime -= OnLevelStarAchievedFirstTime;

        // Unity's object bool test is false for null or destroyed objects; using the same
        // condition as OnEnable keeps the boss add and remove paired.
        if (BossAI.Instance && Goal.Instance)
        {
            if (Array.Exists(_bossLevelIds, id => id == Goal.Instance.CurrentLevelId))
                BossAI.Instance.Health.OnZeroHealth -= BossOnZeroHealth;
        }

        UIAchievementsManager.OnTakeAchievementRewardClick -= OnTakeAchievementRewardClick;
    }

    private void OnEnable()
    {
        Goal.OnLevelFinishedFirstTime += OnLevelFinishedFirstTime;
        WeaponManager.OnWeaponPurchased += OnWeaponPurchased;
        PlayerMeshStore.OnPurchased += OnCharacterPurchased;
        SkillsManager.OnSkillPurchased += OnSkillPurchased;
        Inventory.OnCoinsSpent += OnCoinsSpent;
        Inventory.OnRunesSpent += OnRunesSpent;
        DailyQuestsManager.OnDailyQuestCompleted += OnDailyQuestCompleted;
        UnityAdsManager.OnRespawnAdShown += OnRespawned;
        Inventory.OnRespawnedRunes += OnRespawned;
        UnityAdsManager.OnAdFinished += OnAdFinished;
        BonusChestManager.OnReward += OnReward;
        Chest.OnRuneCollected += OnRuneCollected;
        Health.OnEnemyDeath += OnEnemyDeath;
        DealDamage.OnPlayerTakeDamage += OnPlayerTakeDamage;
        Goal.OnGoalEnter += OnGoalEnter;
        LevelManager.OnLevelStarAchievedFirstTime += OnLevelStarAchievedFirstTime;
        
        if (BossAI.Instance && Goal.Instance)
        {
            if (Array.Exists(_bossLevelIds, id => id == Goal.Instance.CurrentLevelId))
                BossAI.Instance.Health.OnZeroHealth += BossOnZeroHealth;
        }

        UIAchievementsManager.OnTakeAchievementRewardClick += OnTakeAchievementRewardClick;
    }

    /// <summary>
    /// Grants the entry's rune reward and saves the rewarded flag as 1, which InitAchievements
    /// reads back as true, then rebuilds the UI list and re-evaluates the button animation.
    /// </summary>
    private void OnTakeAchievementRewardClick(TakeAchievementRewardClickArgs e)
    {
        Inventory.Instance.Runes += Achievements[e.AchievementType].RewardCount;
        PlayerPrefs.SetInt(Achievements[e.AchievementType].RewardedPlayerPrefsKey, 1);
        Achievements[e.AchievementType].Rewarded = true;
        UIAchievementsManager.Instance.InitAchievements();
        
        CheckRewardAvailable();
    }

    /// <summary>
    /// Animates the button when at least one achievement has reached its goal but is unrewarded;
    /// e.g. 15 of 15 with Rewarded false animates, while 15 of 15 rewarded or 14 of 15 does not.
    /// Any single match is enough, since the loop only clears the flag.
    /// </summary>
    private void CheckRewardAvailable()
    {
        if (UIAchievementsManager.Instance == null) return;
        
        var notAvailable = true;
        foreach (var achievement in Achievements.Where(achievement =>
            achievement.Value.CurrentProgress >= achievement.Value.GoalProgress && !achievement.Value.Rewarded)) notAvailable = false;
        
        UIAchievementsManager.Instance.AnimateButton(!notAvailable);
    }

    private void OnLevelStarAchievedFirstTime()
    {
        IncrementAchievement(AchievementsType.Get150Stars);
    }

    /// <summary>
    /// Matches the current level id against the array by position; a level id that is not in the
    /// array increments nothing.
    /// </summary>
    private void BossOnZeroHealth()
    {
        if (Goal.Instance.CurrentLevelId == _bossLevelIds[0]) IncrementAchievement(AchievementsType.KillFirstBoss);
        else if (Goal.Instance.CurrentLevelId == _bossLevelIds[1]) IncrementAchievement(AchievementsType.KillSecondBoss);
        else if (Goal.Instance.CurrentLevelId == _bossLevelIds[2]) IncrementAchievement(AchievementsType.KillThirdBoss);
    }

    /// <summary>
    /// The no-damage achievement counts only for level ids above 0, while the no-kill achievement
    /// counts on any level.
    /// </summary>
    private void OnGoalEnter(OnGoalEnterArgs onGoalEnterArgs)
    {
        if (!_playerDamaged && onGoalEnterArgs.CurrentLevelId > 0) 
            IncrementAchievement(AchievementsType.NoPlayerDamageFinishNonFirstLevel);

        if (!_enemyKilled) IncrementAchievement(AchievementsType.NoEnemyDeathFinish);
    }

    private void OnPlayerTakeDamage(object sender, DealDamageActionArgs dealDamageActionArgs)
    {
        _playerDamaged = true;
    }

    /// <summary>
    /// Events flagged NonEnemy are ignored entirely, so they neither set the kill flag nor count as
    /// air kills; an air kill is one where the character state reports not grounded when the death
    /// event arrives.
    /// </summary>
    private void OnEnemyDeath(EnemyDeathActionArgs enemyDeathActionArgs)
    {
        if (enemyDeathActionArgs.NonEnemy) return;
        _enemyKilled = true;
        if (!CharacterBehaviorState.Instance.Grounded) IncrementAchievement(AchievementsType.Kill27EnemiesInAir);
    }

    private void OnRuneCollected()
    {
        IncrementAchievement(AchievementsType.Open135LevelChests);
    }

    private void OnReward(BonusChestRewardArgs bonusChestRewardArgs)
    {
        IncrementAchievement(AchievementsType.Open10BonusChests);
    }

    private void OnAdFinished()
    {
        IncrementAchievement(AchievementsType.Watch20Ads);
    }

    private void OnRespawned()
    {
        IncrementAchievement(AchievementsType.Respawn30Times);
    }
    
    private void OnDailyQuestCompleted(DailyQuestCompletedArgs dailyQuestCompletedArgs)
    {
        IncrementAchievement(AchievementsType.Complete15DailyQuests);
    }
    
    private void OnRunesSpent(InventorySpentArgs inventorySpentArgs)
    {
        // Adds the event's Delta rather than one: spending 30 then 20 runes gives 30, then 50
        // clamped to the goal of 45.
        IncrementAchievement(AchievementsType.Spend45Runes, inventorySpentArgs.Delta);
    }

    private void OnCoinsSpent(InventorySpentArgs inventorySpentArgs)
    {
        IncrementAchievement(AchievementsType.Spend1000Coins, inventorySpentArgs.Delta);
    }

    private void OnSkillPurchased()
    {
        IncrementAchievement(AchievementsType.BuyAllSkills);
    }

    private void OnCharacterPurchased()
    {
        IncrementAchievement(AchievementsType.BuyAllCharacters);
    }
    
    private void OnWeaponPurchased()
    {
        IncrementAchievement(AchievementsType.BuyAllWeapons);
    }

    /// <summary>
    /// Builds every entry with zero progress and unrewarded, then overwrites both from PlayerPrefs.
    /// Keys are the enum name plus a suffix, e.g. Spend45Runes gives Spend45RunesProgress and
    /// Spend45RunesRewarded, so renaming an enum member loses access to its saved values.
    /// </summary>
    private void InitAchievements()
    {
        // Dictionary.Add throws on a repeated key, so each type may be listed only once.
        var achievements = new Dictionary<AchievementsType, Achievement>();
        
        achievements.Add(AchievementsType.KillFirstBoss, new Achievement("YOUR_ACHIEVEMENT_ID_01", 0, 1, 3, false, false));
        achievements.Add(AchievementsType.Complete15Levels, new Achievement("YOUR_ACHIEVEMENT_ID_02", 0, 15, 3, false, false));
        achievements.Add(AchievementsType.KillSecondBoss, new Achievement("YOUR_ACHIEVEMENT_ID_03", 0, 1, 3, false, false));
        achievements.Add(AchievementsType.Complete30Levels, new Achievement("YOUR_ACHIEVEMENT_ID_04", 0, 30, 3, false, false));
        achievements.Add(AchievementsType.KillThirdBoss, new Achievement("YOUR_ACHIEVEMENT_ID_05", 0, 1, 3, false, false));
        achievements.Add(AchievementsType.Complete45Levels, new Achievement("YOUR_ACHIEVEMENT_ID_06", 0, 45, 3, false, false));
        achievements.Add(AchievementsType.Get150Stars, new Achievement("YOUR_ACHIEVEMENT_ID_07", 0, 150, 3, false, true));
        achievements.Add(AchievementsType.Spend45Runes, new Achievement("YOUR_ACHIEVEMENT_ID_08", 0, 45, 3, false, true));
        achievements.Add(AchievementsType.NoPlayerDamageFinishNonFirstLevel, new Achievement("YOUR_ACHIEVEMENT_ID_09", 0, 1, 3, false, false));
        achievements.Add(AchievementsType.BuyAllSkills, new Achievement("YOUR_ACHIEVEMENT_ID_10", 0, 29, 3, false, true));
        achievements.Add(AchievementsType.Open10BonusChests, new Achievement("YOUR_ACHIEVEMENT_ID_11", 0, 10, 3, false, true));
        achievements.Add(AchievementsType.Open135LevelChests, new Achievement("YOUR_ACHIEVEMENT_ID_12", 0, 135, 3, false, true));
        achievements.Add(AchievementsType.BuyAllWeapons, new Achievement("YOUR_ACHIEVEMENT_ID_13", 0, 9, 3, false, true));
        achievements.Add(AchievementsType.Watch20Ads, new Achievement("YOUR_ACHIEVEMENT_ID_14", 0, 20, 3, false, true));
        achievements.Add(AchievementsType.Kill27EnemiesInAir, new Achievement("YOUR_ACHIEVEMENT_ID_15", 0, 27, 3, false, true));
        achievements.Add(AchievementsType.NoEnemyDeathFinish, new Achievement("YOUR_ACHIEVEMENT_ID_16", 0, 1, 3, false, false));
        achievements.Add(AchievementsType.Spend1000Coins, new Achievement("YOUR_ACHIEVEMENT_ID_17", 0, 1000, 3, false, true));
        achievements.Add(AchievementsType.BuyAllCharacters, new Achievement("YOUR_ACHIEVEMENT_ID_18", 0, 4, 3, false, true));
        achievements.Add(AchievementsType.Complete15DailyQuests, new Achievement("YOUR_ACHIEVEMENT_ID_19", 0, 15, 3, false, true));
        achievements.Add(AchievementsType.Respawn30Times, new Achievement("YOUR_ACHIEVEMENT_ID_20", 0, 30, 3, false, true));

        Achievements = achievements;

        foreach (var keyValuePair in Achievements)
        {
            keyValuePair.Value.CurrentProgressPlayerPrefsKey = keyValuePair.Key + "Progress";
            keyValuePair.Value.RewardedPlayerPrefsKey = keyValuePair.Key + "Rewarded";
            keyValuePair.Value.CurrentProgress = PlayerPrefs.GetInt(keyValuePair.Value.CurrentProgressPlayerPrefsKey, 0);
            // Stored as an int: a missing key defaults to 0, which reads as false, and any nonzero
            // value reads as true.
            keyValuePair.Value.Rewarded = Convert.ToBoolean(PlayerPrefs.GetInt(keyValuePair.Value.RewardedPlayerPrefsKey, 0));
        }
    }
    
    /// <summary>
    /// Does nothing unless the local social user is signed in, so progress made while signed out is
    /// neither counted nor saved. Entries already at their goal are skipped too.
    /// </summary>
    private void IncrementAchievement(AchievementsType achievementsType, int progressDelta = 1)
    {
        if (!Social.localUser.authenticated) return;
        if (Achievements[achievementsType].CurrentProgress >= Achievements[achievementsType].GoalProgress) return;

        // Clamp keeps the stored value within 0 to GoalProgress; e.g. Spend1000Coins at 990 with a
        // delta of 50 stores 1000, not 1040.
        Achievements[achievementsType].CurrentProgress = Mathf.Clamp(Achievements[achievementsType].CurrentProgress + progressDelta,
            0, Achievements[achievementsType].GoalProgress);
        
        PlayerPrefs.SetInt(Achievements[achievementsType].CurrentProgressPlayerPrefsKey, Achievements[achievementsType].CurrentProgress);

        if (UIAchievementsManager.Instance != null)
            UIAchievementsManager.Instance.InitAchievements();

        // Only the call that brings progress up to the goal reaches this branch, because later
        // calls return at the earlier check, so the report is sent once at that crossing.
        if (Achievements[achievementsType].CurrentProgress >= Achievements[achievementsType].GoalProgress)
        {
            if (UIAchievementsManager.Instance != null)
            {
                UIAchievementsManager.Instance.AnimateButton(true);
            }
            
            SocialManager.ReportProgress(Achievements[achievementsType].AchievementID);
        }
    }

    /// <summary>
    /// Each first-time finish advances all three level-count achievements together; after 15
    /// finishes the first is complete while the others stand at 15 of 30 and 15 of 45.
    /// </summary>
    private void OnLevelFinishedFirstTime()
    {
        IncrementAchievement(AchievementsType.Complete15Levels);
        IncrementAchievement(AchievementsType.Complete30Levels);
        IncrementAchievement(AchievementsType.Complete45Levels);
    }
}
