/*
 * Keeps lifetime and best-run player statistics in memory, keyed by the Stat enum's numbers, and
 * stores them in PlayerPrefs as one ';'-separated string of numbers. Load or Reset must run before
 * any property that reads the dictionary, since reading a missing key throws. AddRunResults folds
 * one run into the totals and bests and then calls Save, whose value order is the slot layout Load
 * reads back. Several properties return 0 or an empty string and ignore writes, so they neither
 * read nor change the dictionary.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;


public static class Stats
{
	/// <summary>
	/// The explicit numbers are only dictionary keys and what SetStatValue accepts; they do not
	/// match positions in the saved string, which follow the array order in Save.
	/// </summary>
	public enum Stat
	{
		RecordCoins = 91,
		RecordPoints = 92,
		RecordDistance = 93,
		RecordRunTime = 94,
		OverallCoins = 70,
		OverallPoints = 71,
		OverallDistance = 72,
		OverallRunTime = 73,
		FingerDistanceTravelled = 75,
		PowerupTurboUsed = 76,
		PowerupDoubleUsed = 77,
		PowerupMagnetUsed = 78,
		GamesPlayed = 79,
		ContestsWon = 80,
		CoinsSpent = 81,
		OverallJumps = 82,
		OverallSlides = 83,
		MinigamesWon = 84,
		TotalPlayersDistance = 85,
		CapTextSeen = 86,
		PowerupLifeUsed = 87,	
		SkullsSpent = 100,
		ZombiesKilled = 101,
		OverallSkulls = 102
	}

	private const string statPrefsKey = "Stats";
	private const string totalPlayerDistancePrefsKey = "TotalPlayerDistance";
	/// <summary>
	/// Set only by Load when a saved stats string exists, with an empty prefs value turned into
	/// "0".
	/// </summary>
	private static string totalPlayerDistance;

	static Dictionary<int, long> stats = new Dictionary<int, long>();

	public static long RecordDistance
	{
		get { return stats[(int)Stat.RecordDistance]; }
		set { stats[(int)Stat.RecordDistance] = value; }
	}

	public static long OverallDistance
	{
		get { return stats[(int)Stat.OverallDistance]; }
		set { stats[(int)Stat.OverallDistance] = value; }
	}

	public static long RecordCoins
	{
		get { return 0; }
		set {}
	}

	public static long OverallCoins
	{
		get { return stats[(int)Stat.OverallCoins]; }
		set { stats[(int)Stat.OverallCoins] = value; }
	}

	public static long OverallSkulls
	{
		get { return stats[(int)Stat.OverallSkulls]; }
		set { stats[(int)Stat.OverallSkulls] = value; }
	}

	public static long RecordPoints
	{
		get { return 0; }
		set {}
	}

	public static long OverallPoints
	{
		get { return stats[(int)Stat.OverallPoints]; }
		set { stats[(int)Stat.OverallPoints] = value; }
	}

	public static long RecordRunTime
	{
		get { return 0; }
		set {}
	}

	public static long OverallRunTime
	{
		get { return stats[(int)Stat.OverallRunTime]; }
		set { stats[(int)Stat.OverallRunTime] = value; }
	}

	public static long GamesPlayed
	{
		get { return 0; }
		set {}
	}

	public static long ContestsWon
	{
		get { return 0; }
		set {}
	}

	public static long OverallSlides
	{
		get { return 0; }
		set {}
	}

	public static long OverallJumps
	{
		get { return 0; }
		set {}
	}

	public static long FingerDistanceTravelled
	{
		get { return 0; }
		set {}
	}

	public static string TotalDistanceByAllPlayers
	{
		get { return string.Empty; }
		set {}
	}

	public static long CoinsSpent
	{
		get { return stats[(int)Stat.CoinsSpent]; }
		set { stats[(int)Stat.CoinsSpent] = value; }
	}

	public static long SkullsSpent
	{
		get { return stats[(int)Stat.SkullsSpent]; }
		set { stats[(int)Stat.SkullsSpent] = value; }
	}

	public static long MinigamesWon
	{
		get { return 0; }
		set {}
	}

	public static long OverallZombiesKilled
	{
		get { return stats[(int)Stat.ZombiesKilled]; }
		set { stats[(int)Stat.ZombiesKilled] = value; }
	}

	public static long GetStatValue(Stat statID)
	{
		return stats[(int)statID];
	}

	/// <summary>
	/// Numbers with no dictionary entry, such as any before Load or Reset or outside the enum, are
	/// ignored rather than added.
	/// </summary>
	public static void SetStatValue (int statNum, long val)
	{
		Stat statID = (Stat)statNum;

		if(stats.ContainsKey((int)statID))
		{
			stats[(int)statID] = val;
		}
	}
	//finger distance always 0
	public static void AddRunResults (RunData runData, int runTime, int fingerDistance, int slideNum, int jumpNum, int minigamesWon, int zombiesKilled)
	{
		// Update stats
		if (runData.Distance > RecordDistance)
		{
			RecordDistance = runData.Distance;
		}
		// A best changes only when strictly beaten, while the total grows by every run: a 700 run
		// after a record of 500 makes the record 700 and adds 700 here.
		OverallDistance += runData.Distance;

		if (runData.Coins > RecordCoins)
		{
			RecordCoins = runData.Coins;
		}
		OverallCoins += runData.Coins;

		OverallSkulls += runData.Skulls;

		if (runData.Points > RecordPoints)
		{
			RecordPoints = runData.Points;
		}
		OverallPoints += runData.Points;

		GamesPlayed++;

		if (runTime > RecordRunTime)
		{
			RecordRunTime = runTime;
		}
		OverallRunTime += runTime;

		FingerDistanceTravelled += fingerDistance;

		OverallSlides += slideNum;
		OverallJumps += jumpNum;
		MinigamesWon += minigamesWon;
		OverallZombiesKilled += zombiesKilled;

		// Save stats
		Save();
	}

	public static void Reset()
	{
		// Clearing first matters because Add throws on a key that is already present; afterwards
		// every enum member reads as 0.
		stats.Clear();

		foreach(Stat statID in Enum.GetValues(typeof(Stat)))
		{
			stats.Add((int)statID, 0);
		}
	}

	public static void Load()
	{
		try
		{
			// An empty or missing string means nothing was saved yet.
			string loadedStats = PlayerPrefs.GetString(statPrefsKey, string.Empty);

			// No save file. Just use defaults.
			if (string.IsNullOrEmpty(loadedStats))
			{
				Reset();
			}
			else
			{
				// Slots follow Save's array order: 10, 11 and 15 are written but skipped here, and
				// slot 13 goes to TotalPlayersDistance. A string with fewer than 19 numbers makes
				// an index throw, which the catch turns into a full Reset.
				long[] longStats = Helper.ParseStringToLongArray(loadedStats, ';');

				stats.Clear();
				stats.Add((int)Stat.RecordDistance,	longStats[0]);
				stats.Add((int)Stat.OverallDistance,	longStats[1]);
				stats.Add((int)Stat.RecordCoins,		longStats[2]);
				stats.Add((int)Stat.OverallCoins,		longStats[3]);
				stats.Add((int)Stat.RecordPoints,		longStats[4]);
				stats.Add((int)Stat.OverallPoints,		longStats[5]);
				stats.Add((int)Stat.RecordRunTime,	longStats[6]);
				stats.Add((int)Stat.OverallRunTime,	longStats[7]);
				stats.Add((int)Stat.GamesPlayed,		longStats[8]);
				stats.Add((int)Stat.ContestsWon,		longStats[9]);
				stats.Add((int)Stat.FingerDistanceTravelled,	longStats[12]);
				stats.Add((int)Stat.TotalPlayersDistance,	longStats[13]);
				stats.Add((int)Stat.CoinsSpent,		longStats[14]);
				stats.Add((int)Stat.SkullsSpent,		longStats[16]);
				stats.Add((int)Stat.ZombiesKilled,	longStats[17]);
				stats.Add((int)Stat.OverallSkulls,	longStats[18]);

				// Every stat not read above starts at 0, as Reset gives it.
				foreach(Stat statID in Enum.GetValues(typeof(Stat)))
				{
					if(!stats.ContainsKey((int)statID))
						stats.Add((int)statID, 0);
				}

				totalPlayerDistance = PlayerPrefs.GetString(totalPlayerDistancePrefsKey);
				
				if(totalPlayerDistance == string.Empty)
				{
					totalPlayerDistance = "0";
				}
			}
		}
		catch (Exception)
		{
			// Any failure, even after some entries were added, clears everything and restarts
			// every stat at 0.
			Reset();
		}
	}

	public static void Save()
	{
		StringBuilder saveString = new StringBuilder();
		// Reordering or removing entries shifts every later slot for Load, so existing saves would
		// be read into the wrong stats; slot 13 is written as 0.
		saveString.AppendMany(';', new long[] {
			RecordDistance,
			OverallDistance,
			RecordCoins,
			OverallCoins,
			RecordPoints,
			OverallPoints,
			RecordRunTime,
			OverallRunTime,
			GamesPlayed,
			ContestsWon,
			OverallSlides,
			OverallJumps,
			FingerDistanceTravelled,
			0,
			CoinsSpent,
			MinigamesWon,
			SkullsSpent,
			OverallZombiesKilled,
			OverallSkulls
			});

		// Stores whatever TotalDistanceByAllPlayers returns under its own key, separate from the
		// numeric string.
		PlayerPrefs.SetString(totalPlayerDistancePrefsKey, TotalDistanceByAllPlayers);

		PlayerPrefs.SetString(statPrefsKey, saveString.ToString());
		PlayerPrefs.Save();
	}
}
