namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Success is 0, so an unset InitializationStatus reads as success. Any failure is positive.
    /// </summary>
    public enum InitializationStatus
    {
        Success = 0,

        /// <summary>
        /// The user's version of google play services is too old. This usually
        /// means the user "skipped" an update and wanted at all costs to avoid
        /// upgrading.
        /// </summary>
        VersionUpdateRequired = 1,

        /// <summary>
        /// Unforseen or unexpected internal error..
        /// </summary>
        InternalError = 2,
    }
}
