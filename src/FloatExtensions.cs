/*
 * Rounds a float down to an int, e.g. -1.5 becomes -2.
 */
using UnityEngine;

public static class FloatExtensions
{
	public static int ToFloorInt(this float num)
	{
		return Mathf.FloorToInt(num);
	}
}
