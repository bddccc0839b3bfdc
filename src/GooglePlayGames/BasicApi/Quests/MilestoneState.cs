namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// State of a quest milestone.
    /// </summary>
    public enum MilestoneState
    {
        /// <summary>
        /// The milestone was not started.
        /// </summary>
        NotStarted = 1,

        /// <summary>
        /// The milestone was not completed (yet).
        /// </summary>
        NotCompleted = 2,

        /// <summary>
        /// The milestone was completed and now awaits claiming.
        /// </summary>
        CompletedNotClaimed = 3,

        /// <summary>
        /// The milestone was claimed.
        /// </summary>
        Claimed = 4,
    }
}
