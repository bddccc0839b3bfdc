/*
 * Automatic saved-game conflict choices: longest playtime, the original copy, or the unmerged
 * copy.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged
    }
}
