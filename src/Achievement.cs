/// <summary>
/// Holds one achievement's platform ID, progress toward its goal, rune reward and rewarded flag.
/// The constructor leaves the two PlayerPrefs key properties unset, and the manager fills them in
/// when it loads saved state.
/// </summary>
public class Achievement
{
    public Achievement(string achievementId, int currentProgress, int goalProgress, int reward, bool rewarded, bool showProgress)
    {
        AchievementID = achievementId;
        CurrentProgress = currentProgress;
        GoalProgress = goalProgress;
        RewardCount = reward;
        ShowProgress = showProgress;
        Rewarded = rewarded;
    }
    
    public string AchievementID { get; set; }
    public string CurrentProgressPlayerPrefsKey { get; set; }
    public string RewardedPlayerPrefsKey { get; set; }
    public int CurrentProgress { get; set; }
    public int GoalProgress { get; set; }
    public int RewardCount { get; set; }
    public bool Rewarded { get; set; }
    public bool ShowProgress { get; set; }
}
