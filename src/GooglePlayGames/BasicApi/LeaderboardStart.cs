/*
 * Where a leaderboard listing starts; members begin at 1, so a default zero names none.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }
}
