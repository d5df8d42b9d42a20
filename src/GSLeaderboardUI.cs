/*
 * Opens the leaderboard view through Leaderboards when its click handler runs.
 */
using UnityEngine;

public class GSLeaderboardUI : MonoBehaviour
{
	public void OnLeaderboardClick()
	{
        Leaderboards.ShowLeaderboard();
    }
}
