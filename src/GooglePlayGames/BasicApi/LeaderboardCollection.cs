/*
 * Public or social collections, numbered from one, so the default value zero has no name.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardCollection
	{
		Public = 1,
		Social = 2
	}
}
