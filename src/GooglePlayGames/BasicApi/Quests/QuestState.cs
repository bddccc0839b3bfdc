namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no state.
    /// </summary>
    public enum QuestState
    {
        /// <summary>
        /// Quest not started.
        /// It'll turn into the OPEN state at the specified quest start time.
        /// </summary>
        Upcoming = 1,

        /// <summary>
        /// Quest can be accepted.
        /// </summary>
        Open = 2,

        /// <summary>
        /// Quest being played.
        /// </summary>
        Accepted = 3,

        /// <summary>
        /// Quest completed.
        /// </summary>
        Completed = 4,

        /// <summary>
        /// Quest expired.
        /// </summary>
        Expired = 5,

        /// <summary>
        /// Quest failed.
        /// </summary>
        Failed = 6,
    }
}
