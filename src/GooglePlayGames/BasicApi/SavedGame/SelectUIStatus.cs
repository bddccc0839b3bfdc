namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Positive values are user outcomes, and UserClosedUI is not an error. TimeoutError and
    /// InternalError take the opposite numbers from SavedGameRequestStatus, so map between the two
    /// enums by name.
    /// </summary>
    public enum SelectUIStatus
    {
        // The user has selected a saved game.
        SavedGameSelected = 1,

        // The user has closed the ui.
        UserClosedUI = 2,

		// Something went wrong internal to the implementation. (For example,
		// a bug in how it talks to the service, or the service itself may have
		// returned an error)
		InternalError = -1,

		// The user did not perform any action and the operation has timed out.
		// This can either occur if the user has set parameters that are irrational
		// such as requesting for zero saved games to be shown or if the
		// presentation is not being given enough time to load.
		TimeoutError = -2,

		// The attempt to open or otherwise access a save or snapshot failed due to
		// an authentication issue.  Most likely cause would be not being
		// signed in.
		AuthenticationError = -3,

        // Some input value was bad.  Invalid number of maximum save games, perhaps.
        BadInputError = -4
    }
}
