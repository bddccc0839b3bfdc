namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Success is 0 and every failure is positive. Values 5 and 6 correspond to the Quests
    /// constants named beside them.
    /// </summary>
    public enum QuestAcceptStatus
    {
        /// <summary>
        /// Operation succeeded.
        /// </summary>
        Success = 0,

        /// <summary>
        /// Bad input.
        /// </summary>
        BadInput = 1,

        /// <summary>
        /// Internal error.
        /// </summary>
        InternalError = 2,

        /// <summary>
        /// The user does not have permission to see the given quest.
        /// </summary>
        NotAuthorized = 3,

        Timeout = 4,

        /// <summary>
        /// The quest in question is not available any more.
        /// </summary>
        QuestNoLongerAvailable = 5, // Quests.ACCEPT_STATUS_QUEST_NO_LONGER_AVAILABLE
        QuestNotStarted = 6, // Quests.ACCEPT_STATUS_QUEST_NOT_STARTED
    }
}
