/*
 * Holds per-weapon stat bars and converts raw stat values to fill amounts. WeaponFillBar is a
 * serialized group of range, damage and capacity transforms exposed read-only. Values map either
 * to a percent of a fixed maximum or to a 0-1 position across piecewise intervals.
 */
using UnityEngine;
using System;

[Serializable]
public class WeaponFillBar
{
	[SerializeField]
	private string name;
	
	[SerializeField]
	private Transform imageRange;
	
	[SerializeField]
	private Transform imageDamage;
	
	[SerializeField]
	private Transform imageCapacity;
	
	public Transform Range	{get{return imageRange;}}
	public Transform Damage	{get{return imageDamage;}}
	public Transform Capacity	{get{return imageCapacity;}}
}

public class WeaponStats : MonoBehaviour
{
	[SerializeField]
	private GSWeapon weapon;
	
	[SerializeField]
	private WeaponFillBar[] weaponFillbar;
	
	
	private enum MaxValue{
		RANGE = 30,
		DAMAGE = 300,
		CAPACITY = 500
	}
	
	public void Fill (int id)
	{
		
	}

	private float GetValue(MaxValue maxValue, float value)
	{
		// Gives the percent of the maximum, so damage 150 against 300 gives 50.
		return value * 100f / (int)maxValue;
	}

	private static readonly float[] INTERVAL_FIRERATE = {10f, 30f};
	private static readonly float[] INTERVAL_DAMAGE = {20f, 50f, 100f, 300f};
	private static readonly float[] INTERVAL_CLIPSIZE = {10f, 30f, 100f, 500f};

	/// <summary>
	/// Each interval gets an equal share of 0-1, and the value is placed linearly inside its
	/// interval. For example, 75 in {20, 50, 100, 300} passes two bounds and sits halfway from 50
	/// to 100, giving (0.5 + 2) * 0.25 = 0.625.
	/// </summary>
	private static float GetIntervalValue(float value, float[] intervals) {
		// Values at or above the last bound return 1 and values at or below 0 return 0, so the
		// loop below never moves past the last index.
		if(value >= intervals[intervals.Length - 1]) return 1;
		if(value <= 0) return 0;

		var len = intervals.Length;
		var part = 1f / len; // steps
		var highest_interval_i = 0;

		for(var i = 0; i < len; ++i) {
			if(value >= intervals[i])
				highest_interval_i = i + 1;
			else break;
		}

		var interval_val = 0f;
		if(highest_interval_i > 0)
			interval_val = Mathf.InverseLerp(intervals[highest_interval_i - 1], intervals[highest_interval_i], value);
		else interval_val = Mathf.InverseLerp(0f, intervals[highest_interval_i], value);

		return (interval_val + highest_interval_i) * part;
	}

	public static void IntervalsTest() {
		var intervals = (float[])INTERVAL_DAMAGE.Clone();
		for(var i = 4f; i < intervals[intervals.Length - 1]; i *= 2f) {
		}
	}
}
