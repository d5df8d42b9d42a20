/// <summary>
/// The older menu's door to the Google Play leaderboard, through Leaderboards.
/// </summary>
public static class LeaderboardsBridge
{
	public static bool isLoggedIn() {
		return Leaderboards.IsLoggedIn();
	}

	public static void TryLoggingIn() {
		Leaderboards.LoginToGP();
	}

	public static void ShowLeaderboards() {
		Leaderboards.ShowLeaderboard();
	}
}
