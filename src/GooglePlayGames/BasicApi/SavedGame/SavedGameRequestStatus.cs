namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Success is 1 and every error is negative, so the default value 0 is neither success nor any
    /// named error.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        // The action was successful.
        Success = 1,

        // The operation was aborted after some timeout.
        TimeoutError = -1,

        // Something went wrong internal to the implementation. (For example,
        // a bug in how it talks to the service, or the service itself may have
        // returned an error)
        InternalError = -2,

        // The attempt to open or otherwise access a save or snapshot failed due to
        // an authentication issue.  Most likely cause would be not being
        // signed in.
        AuthenticationError = -3,

        // Some input value was bad.  Invalid file name, perhaps.
        BadInputError = -4
    }
}
