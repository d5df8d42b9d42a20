/*
 * Daily, weekly or all-time spans, numbered one to three; zero is unnamed.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardTimeSpan
	{
		Daily = 1,
		Weekly = 2,
		AllTime = 3
	}
}
