/*
 * Static mutable flags, all false by default, shared by any code that reads them.
 */
using UnityEngine;

public static class DebugOptions
{
	public static bool dontSpawnBuildings = false;
	public static bool dontSpawnProps = false;
	public static bool dontSpawnStreets = false;

	public static bool allAchievsUnlocked = false;
}
