using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class Leaderboards : MonoBehaviour
{
	private static bool isLogedIn = false;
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
		if (!isLogedIn && isInitialized)
		{
			// Non-silent sign-in, so the player may be shown the sign-in UI.
			PlayGamesPlatform.Instance.Authenticate(LoginCalback, false);
		}
		else
		{
			// Reached when already signed in or not initialized, so calling this while signed in
			// signs the player out.
			PlayGamesPlatform.Instance.SignOut();
			isLogedIn = false;
		}
	}
	
	private static void LoginCalback(bool success)
	{

		if (success)
		{
			isLogedIn = true;
		}
		else
		{
			isLogedIn = false;
		}
	}

	public static void ShowLeaderboard()
	{
		if (isLogedIn)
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
		// Without sign-in the score is dropped and a sign-in attempt starts instead.
		if (isLogedIn)
		{
			Social.ReportScore(score, leaderboardID, (bool success) => { });
		}
		else
		{
			LoginToGP();
		}
	}

	public static bool IsLoggedIn() {
		return isLogedIn;
	}

	public static bool IsInitialized() {
		return isInitialized;
	}
}
