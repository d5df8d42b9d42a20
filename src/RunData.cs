/*
 * Holds one run's statistics and converts them to a string-keyed dictionary. The constructor
 * stamps a UTC id and derives points from coins and distance. Distance, coins, skulls and points
 * are held in encoded form and are read or written only through their properties, while the other
 * counters are stored plainly. MakeDictionary builds the decoded values and adds the current
 * player level and the fixed version number 3.
 */
using System.Collections.Generic;
using System;

public class RunData
{
	/// <summary>
	/// Set by CalcID to the UTC creation time as digits: the year, then month, day, hour, minute
	/// and second, each padded to two digits.
	/// </summary>
	public string id;
	
	private int distance;
	private int coins;
	private int skulls;
	private int points;
	private int outlook;
	private bool isNewRecord;
	public bool hasAutoPost;
	
	private int jumps;
	private int slides;
	private int minigamesWon;
	private int time;
	private int fingerDistance;

	private const string idDictKey = "date";
	private const string distanceDictKey = "distance";
	private const string coinsDictKey = "coins";
	private const string pointsDictKey = "points";
	private const string outlookDictKey = "outlook";
	private const string newRecordDictKey = "is_new_record";
	private const string achievementsDictKey = "achievements";
	private const string usedPowersDictKey = "power_ups";
	private const string autoPostDictKey = "is_auto_post";
	private const string fingerDistanceDictKey = "finger_distance";
	private const string slidesDictKey = "slides";
	private const string jumpsDictKey = "jumps";
	private const string minigamesDictKey = "won_minigames";
	private const string timeDictKey = "time";
	private const string levelDictKey = "level";
	private const string versionDictKey = "version";

	public RunData(int skulls, int coins, int distance, int outlook, bool isNewRecord, bool hasAutoPost, 
	               int fingerDistance, int slides, int jumps, int minigamesWon, int time)
	{
		CalcID();
		Skulls = skulls;
		Coins = coins;
		Distance = distance;
		// Points are computed from the plain coins and distance arguments.
		Points = GameHelper.CalcPoints(coins, distance, false);
		this.outlook = outlook;
		this.isNewRecord = isNewRecord;
		this.hasAutoPost = hasAutoPost;
		this.slides = slides;
		this.jumps = jumps;
		this.minigamesWon = minigamesWon;
		this.time = time;
		this.fingerDistance = fingerDistance;
	}

	public int Distance
	{
		// Because + binds tighter than ^, the setter stores (value + 12) XOR 0x25, and the getter
		// XORs back and then subtracts; e.g. 100 is stored as 112 ^ 37 = 85 and read back as (85 ^
		// 37) - 12 = 100.
		get { return (distance ^ 0x25) - 12; }
		set { distance = 0x25 ^ value + 12; }
	}

	/// <summary>
	/// Coins, Skulls and Points use the same scheme, each with its own constant and offset.
	/// </summary>
	public int Coins
	{
		get { return (coins ^ 0x32) - 81; }
		set { coins = 0x32 ^ value + 81; }
	}

	public int Skulls
	{
		get { return (skulls ^ 0x1234) - 0x14D; }
		set { skulls = 0x1234 ^ value + 0x14D; }
	}

	public int Points
	{
		get { return (points ^ 0x56) - 22; }
		set { points = 0x56 ^ value + 22; }
	}

	public void SetTime(int time)
	{
		this.time = time;
	}

	private void CalcID()
	{
		var now = DateTime.UtcNow;

		id = now.Year.ToString() + now.Month.ToString().PadLeft(2, '0') + now.Day.ToString().PadLeft(2, '0') + 
			now.Hour.ToString().PadLeft(2, '0') + now.Minute.ToString().PadLeft(2, '0') + 
			now.Second.ToString().PadLeft(2, '0');
	}

	public Dictionary<string, object> MakeDictionary()
	{
		var metricsDict = new Dictionary<string, object>(5);

		metricsDict.Add(idDictKey, id);
		metricsDict.Add(distanceDictKey, Distance);
		metricsDict.Add(coinsDictKey, Coins);
		metricsDict.Add(pointsDictKey, Points);
		metricsDict.Add(newRecordDictKey, isNewRecord);
		metricsDict.Add(autoPostDictKey, hasAutoPost);
		metricsDict.Add(outlookDictKey, outlook);
		// Achievements are always sent as null and power-ups as an empty dictionary.
		metricsDict.Add(achievementsDictKey, null);

		var usedPowers = new Dictionary<string, object>();
		metricsDict.Add(usedPowersDictKey, usedPowers);

		metricsDict.Add(jumpsDictKey, jumps);
		metricsDict.Add(slidesDictKey, slides);
		metricsDict.Add(minigamesDictKey, minigamesWon);
		metricsDict.Add(timeDictKey, time);
		metricsDict.Add(fingerDistanceDictKey, fingerDistance);
		metricsDict.Add(levelDictKey, PlayerInfo.Level);

		metricsDict.Add(versionDictKey, 3);

		return metricsDict;
	}
	
	public override string ToString()
	{
		// Prints the raw encoded distance, coins and points fields as well as their decoded
		// properties, plus every key name; skulls and level do not appear.
		return string.Format("[RunData: " + 
			"id={0}, distance={1}, coins={2}, points={3}, outlook={4}, isNewRecord={5}, hasAutoPost={6}, jumps={7}, " +
			"slides={8}, minigamesWon={9}, time={10}, fingerDistance={11}, idDictKey={12}, distanceDictKey={13}, " +
			"coinsDictKey={14}, pointsDictKey={15}, outlookDictKey={16}, newRecordDictKey={17}, " +
			"achievementsDictKey={18}, usedPowersDictKey={19}, autoPostDictKey={20}, fingerDistanceDictKey={21}, " +
			"slidesDictKey={22}, jumpsDictKey={23}, minigamesDictKey={24}, timeDictKey={25}, levelDictKey={26}, " +
			"versionDictKey={27}, Distance={28}, Coins={29}, Points={30}]", 
			id, distance, coins, points, outlook, isNewRecord, hasAutoPost, jumps, slides, minigamesWon, time, 
			fingerDistance, idDictKey, distanceDictKey, coinsDictKey, pointsDictKey, outlookDictKey, newRecordDictKey, 
			achievementsDictKey, usedPowersDictKey, autoPostDictKey, fingerDistanceDictKey, slidesDictKey, 
			jumpsDictKey, minigamesDictKey, timeDictKey, levelDictKey, versionDictKey, Distance, Coins, Points);
	}
}
