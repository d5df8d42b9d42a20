/*
 * Wraps Google Play Games sign-in and one leaderboard behind static methods and two flags. Init
 * configures and activates the platform, then tries to log in, and the authentication callback
 * records the result. Showing the leaderboard or posting a score acts only when logged in.
 * Otherwise the call goes to LoginToGP and the request itself is dropped.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Leaderboards : MonoBehaviour
{
	private static bool isLoggedIn = false;
	private static bool isInitialized = false;
	
	private const string leaderboardID = "YOUR_LEADERBOARD_ID";
	
	private static bool enableDebugLogs = false;

	private static PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
	
	public static void Init()
	{
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = false;
		PlayGamesPlatform.Activate();
		isInitialized = true;

		LoginToGP ();
	}
	
	public static void LoginToGP()
	{
		// Authenticates only when initialized and not logged in; in every other case it signs out
		// and clears the flag.
		if (!isLoggedIn && isInitialized)
		{
			PlayGamesPlatform.Instance.Authenticate(LoginCallback, false);
		}
		else
		{
			PlayGamesPlatform.Instance.SignOut();
			isLoggedIn = false;
		}
	}
	
	private static void LoginCallback(bool success)
	{

		if (success)
		{
			isLoggedIn = true;
		}
		else
		{
			isLoggedIn = false;
		}
	}

	public static void ShowLeaderboard()
	{
		if (isLoggedIn)
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID, (UIStatus obj) => { });
		}
		else
		{
			LoginToGP();
		}
	}
	
	public static void PostScore(int score)
	{
		if (isLoggedIn)
		{
			Social.ReportScore(score, leaderboardID, (bool success) => { });
		}
		else
		{
			LoginToGP();
		}
	}

	public static bool IsLoggedIn() {
		return isLoggedIn;
	}

	public static bool IsInitialized() {
		return isInitialized;
	}
}
