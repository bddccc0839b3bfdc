/// <summary>
/// Holds one daily quest's type, its goal count and the progress toward it; DailyQuestsManager
/// updates these values and saves them.
/// </summary>
public class DailyQuest
{
    public DailyQuest(int currentCount, int goalCount, DailyQuestType dailyQuestType)
    {
        CurrentCount = currentCount;
        GoalCount = goalCount;
        DailyQuestType = dailyQuestType;
    }

    public int CurrentCount { get; set; }
    public int GoalCount { get; set; }
    public DailyQuestType DailyQuestType { get; private set; }
    
}
