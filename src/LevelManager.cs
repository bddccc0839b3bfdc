/*
 * Tracks one level's run and reports its outcome. It counts enemy deaths reported by Health and
 * announces the level start in Start. When the goal is reached, it sends a completion event to
 * listeners and saves the best coins, kills and runes for that level in PlayerPrefs. A restart
 * reloads the active scene right away if EnergyManager reports energy left; otherwise it waits for
 * the next refill event and reloads then. Other code learns of progress and outcomes only through
 * LevelManager's static events, and each event is raised only when it has subscribers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public struct EnemiesKilledCountUpdatedArgs
{
    /// <summary>
    /// Chaining to this() zero-initialises the struct, which lets the constructor set the
    /// auto-property's backing field.
    /// </summary>
    public EnemiesKilledCountUpdatedArgs(int count) : this()
    {
        Count = count;
    }

    public int Count { get; private set; }
}

/// <summary>
/// Read-only snapshot of a finished run. OnGoalEnter builds one for listeners, with the next
/// scene's name in SceneName, and a second one for SetLevelResults, which reads only LevelNumber,
/// the counts and the goals.
/// </summary>
public class LevelCompletedActionArgs
{
    public LevelCompletedActionArgs(int levelNumber, string sceneName, int coinsResult, int coinsResultMultiplied, int coinsGoal,
        int killResult, float killGoal, int runesResult, int runesGoal)
    {
        LevelNumber = levelNumber;

        SceneName = sceneName;

        CoinsResult = coinsResult;
        CoinsResultMultiplied = coinsResultMultiplied;
        CoinsGoal = coinsGoal;

        KillResult = killResult;
        KillGoal = killGoal;

        RunesResult = runesResult;
        RunesGoal = runesGoal;
    }

    public int LevelNumber { get; private set; }

    public string SceneName { get; private set; }

    public int CoinsResult { get; private set; }
    public int CoinsResultMultiplied { get; private set; }
    public int CoinsGoal { get; private set; }

    public int KillResult { get; private set; }
    public float KillGoal { get; private set; }

    public int RunesResult { get; private set; }
    public int RunesGoal { get; private set; }
}

public class LevelManager : Singleton<LevelManager>
{
    #region LevelResults

    /// <summary>
    /// Each format takes the level number, so level 3 gives the key LevelResults.3.CoinsResult;
    /// SetLevelResults reads and writes these keys.
    /// </summary>
    public static readonly string LevelResultsCoinsResultPlayerPrefsKeyFormat = "LevelResults.{0}.CoinsResult";
    public static readonly string LevelResultsKillResultPlayerPrefsKeyFormat = "LevelResults.{0}.KillResult";
    public static readonly string LevelResultsRunesResultPlayerPrefsKeyFormat = "LevelResults.{0}.RunesResult";

    /// <summary>
    /// OnGoalEnter indexes this array by CurrentLevelId, so entry 0 is the kill goal for the level
    /// whose id is 0.
    /// </summary>
    public static readonly int[] KillGoals = new[] { 4, 8, 19, 17, 12, 20, 17, 26, 27, 32, 31, 30, 24, 23, 10, 
        14, 16, 14, 15, 14, 15, 14, 14, 17, 18, 24, 25, 20, 19, 11, 17, 21, 28, 29, 33, 31, 30, 
        46, 24, 37, 28, 28, 17, 16, 13};

    /// <summary>
    /// The coin and rune goals are the same for every level.
    /// </summary>
    public static readonly int CoinsAmountGoal = 60;

    public static readonly int RunesAmountGoal = 3;

    #endregion

    #region Count

    public const int LevelsCount = 30;

    #endregion

    public static event System.Action OnLevelStart;

    public static event System.Action<LevelCompletedActionArgs> OnLevelCompleted;

    public static event System.Action OnLevelStarAchievedFirstTime;

    public static event System.Action<EnemiesKilledCountUpdatedArgs> OnEnemiesKilledCountUpdated;

    #region Kills

    /// <summary>
    /// Goes up by one for each death not flagged NonEnemy; nothing in LevelManager lowers or resets
    /// it.
    /// </summary>
    public int EnemiesKilledCount { get; private set; }

    #endregion

    #region EventsHandling

    private void OnEnable()
    {
        Goal.OnGoalEnter += OnGoalEnter;
        Health.OnEnemyDeath += OnEnemyDeath;
    }

    private void OnDisable()
    {
        Goal.OnGoalEnter -= OnGoalEnter;
        // Removing a handler that was never added does nothing, so this line also drops any
        // restart still waiting for energy.
        EnergyManager.OnEnergyRefilled -= OnEnergyRefilledRestart;
        Health.OnEnemyDeath -= OnEnemyDeath;
    }

    #endregion

    #region UnityMethods

    /// <summary>
    /// Announces the level start when this component starts; the null check skips the call when
    /// nobody has subscribed.
    /// </summary>
    private void Start()
    {
        if (OnLevelStart != null)
        {
            OnLevelStart();
        }
    }

    private void OnEnemyDeath(EnemyDeathActionArgs enemyDeathActionArgs)
    {
        // Deaths flagged NonEnemy do not count toward kills and do not raise the update event.
        if (enemyDeathActionArgs.NonEnemy)
        {
            return;
        }

        ++EnemiesKilledCount;

        if (OnEnemiesKilledCountUpdated != null)
        {
            OnEnemiesKilledCountUpdated(new EnemiesKilledCountUpdatedArgs(EnemiesKilledCount));
        }
    }

    #endregion

    #region Restart methods

    public void Restart()
    {
        // Energy is checked first so that CurrentEnergy is up to date before the decision below.
        Singleton<EnergyManager>.Instance.CheckEnergy();

        if (Singleton<EnergyManager>.Instance.CurrentEnergy > 0)
        {
            // Time.timeScale is global and outlives scene loads in Unity, so it is set back to 1
            // before the same scene reloads.
            Time.timeScale = 1f;
            SceneLoadingManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            // Removed first, so repeated calls without energy keep a single subscription.
            EnergyManager.OnEnergyRefilled -= OnEnergyRefilledRestart;
            EnergyManager.OnEnergyRefilled += OnEnergyRefilledRestart;
        }
    }

    private void OnEnergyRefilledRestart()
    {
        // The handler unsubscribes itself first, so one refill triggers exactly one reload.
        EnergyManager.OnEnergyRefilled -= OnEnergyRefilledRestart;

        Time.timeScale = 1f;
        SceneLoadingManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    #endregion

    #region EventsHandlingMethods

    private void OnGoalEnter(OnGoalEnterArgs e)
    {
        if (OnLevelCompleted != null)
        {
            // After the last level the next scene is main_menu. For example, with 30 names,
            // CurrentLevelId 29 gives 29 + 1 == 30.
            var _nextLevelName = e.CurrentLevelId + 1 == Singleton<LevelNames>.Instance.Names.Length
                ? "main_menu"
                : Singleton<LevelNames>.Instance.Names[e.CurrentLevelId + 1];

            // Listeners get the level's kill count target through KillGoal.
            OnLevelCompleted(new LevelCompletedActionArgs(e.CurrentLevelId + 1, _nextLevelName,
                Singleton<Inventory>.Instance.CollectedCoinsAmount,
                Singleton<Inventory>.Instance.CollectedCoinsMultipliedAmount, CoinsAmountGoal,
                EnemiesKilledCount, KillGoals[e.CurrentLevelId],
                Singleton<Inventory>.Instance.CollectedRunesAmount, RunesAmountGoal));
        }

        // Results are saved even when nobody listens. This snapshot uses CurrentLevelId itself as
        // LevelNumber, while the event above carries CurrentLevelId + 1.
        SetLevelResults(new LevelCompletedActionArgs(e.CurrentLevelId, string.Empty,
            Singleton<Inventory>.Instance.CollectedCoinsAmount,
            Singleton<Inventory>.Instance.CollectedCoinsMultipliedAmount, CoinsAmountGoal,
            EnemiesKilledCount, KillGoals[e.CurrentLevelId],
            Singleton<Inventory>.Instance.CollectedRunesAmount, RunesAmountGoal));
    }

    #endregion

    #region LevelResults

    /// <summary>
    /// Keeps the best value of each stat per level. It raises OnLevelStarAchievedFirstTime once for
    /// each stat that meets its goal for the first time, so one call can raise it up to three
    /// times.
    /// </summary>
    private void SetLevelResults(LevelCompletedActionArgs e)
    {
        var _coins = PlayerPrefs.GetInt(string.Format(LevelResultsCoinsResultPlayerPrefsKeyFormat, e.LevelNumber), 0);

        // Only a new best is written. With a stored 40, a result of 65 and goal 60, the star event
        // fires and 65 is stored; a later 70 stores 70 without firing, because 65 already met the
        // goal. The multiplied coin amount is never saved.
        if (e.CoinsResult > _coins)
        {
            if (_coins < e.CoinsGoal && e.CoinsResult >= e.CoinsGoal && OnLevelStarAchievedFirstTime != null)
            {
                OnLevelStarAchievedFirstTime();
            }

            PlayerPrefs.SetInt(string.Format(LevelResultsCoinsResultPlayerPrefsKeyFormat, e.LevelNumber), e.CoinsResult);
        }

        var _kills = PlayerPrefs.GetInt(string.Format(LevelResultsKillResultPlayerPrefsKeyFormat, e.LevelNumber), 0);

        if (e.KillResult > _kills)
        {
            // The kill star compares against KillGoal, the level's kill goal.
            if (_kills < e.KillGoal && e.KillResult >= e.KillGoal && OnLevelStarAchievedFirstTime != null)
            {
                OnLevelStarAchievedFirstTime();
            }

            PlayerPrefs.SetInt(string.Format(LevelResultsKillResultPlayerPrefsKeyFormat, e.LevelNumber), e.KillResult);
        }

        var _runes = PlayerPrefs.GetInt(string.Format(LevelResultsRunesResultPlayerPrefsKeyFormat, e.LevelNumber), 0);

        // Runes follow the same rule with goal 3: a stored 2 and a result of 3 fire the star
        // event, and once 3 is stored it never fires again.
        if (e.RunesResult > _runes)
        {
            if (_runes < e.RunesGoal && e.RunesResult >= e.RunesGoal && OnLevelStarAchievedFirstTime != null)
            {
                OnLevelStarAchievedFirstTime();
            }

            PlayerPrefs.SetInt(string.Format(LevelResultsRunesResultPlayerPrefsKeyFormat, e.LevelNumber), e.RunesResult);
        }
    }

    #endregion
}
