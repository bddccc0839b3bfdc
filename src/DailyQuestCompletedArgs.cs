/// <summary>
/// Carries the type of the daily quest whose count just reached its goal.
/// </summary>
public class DailyQuestCompletedArgs
{
    public DailyQuestCompletedArgs(DailyQuestType dailyQuestType)
    {
        DailyQuestType = dailyQuestType;
    }

    public DailyQuestType DailyQuestType { get; private set; }
}
