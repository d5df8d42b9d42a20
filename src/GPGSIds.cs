/*
 * Compile-time identifier strings for one leaderboard and one achievement, inlined wherever they
 * are used.
 */
using UnityEngine;

public static class GPGSIds
{
	public const string leaderboard_galaxy_soldier_leaderboard = "LEADERBOARD_ID_PLACEHOLDER";
	public const string achievement_aliens_killed_in_one_run = "ACHIEVEMENT_ID_PLACEHOLDER";
}
