namespace GooglePlayGames.BasicApi.Quests
{
    /// <summary>
    /// Quest milestone claim status
    /// </summary>
    public enum QuestClaimMilestoneStatus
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
        /// The milestone has already been claimed.
        /// </summary>
        MilestoneAlreadyClaimed = 5, // Quests.CLAIM_MILESTONE_STATUS_MILESTONE_ALREADY_CLAIMED

        /// <summary>
        /// The milestone could not be claimed.
        /// </summary>
        MilestoneClaimFailed = 6, // Quests.CLAIM_MILESTONE_STATUS_MILESTONE_CLAIM_FAILED
    }
}
