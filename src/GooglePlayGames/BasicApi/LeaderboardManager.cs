/*
 * Leaderboard query options for start position, time span and collection, each numbered from 1.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}

	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly,
		AllTime
	}

	public enum LeaderboardCollection
	{
		Public = 1,
		Social
	}
}
