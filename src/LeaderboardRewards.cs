using UnityEngine;

/// <summary>
/// Present only where leaderboard rewards are offered (instance is null elsewhere). The game calls
/// CheckScore after a survival death but states no reward rule, so nothing is paid here.
/// </summary>
public class LeaderboardRewards : MonoBehaviour {
	public static LeaderboardRewards instance;

	void Awake() {
		instance = this;
	}

	public void CheckScore() {
	}
}
