using UnityEngine;

/// <summary>
/// One stage: what its run is made of, its three missions and reward, and the player's progress on
/// it (won, reward claimed, bought open), which DWChapters loads and saves.
/// </summary>
public class DWChapter
{
	/// <summary>
	/// The boss fought after the stage's gate; bossId indexes the boss lists of SpawnQuean and
	/// MutantSpawner, and its mutants come count at a time, spawnDelay seconds apart.
	/// </summary>
	public class Boss
	{
		public int bossId;
		public float spawnDelay;
		public int count;
		public int tier;

		public Boss(int bossId, float spawnDelay, int count, int tier)
		{
			this.bossId = bossId;
			this.spawnDelay = spawnDelay;
			this.count = count;
			this.tier = tier;
		}
	}

	public struct Task
	{
		public MissionType type;
		public int value, skipPrice;

		public Task(MissionType type, int value, int skipPrice)
		{
			this.type = type;
			this.value = value;
			this.skipPrice = skipPrice;
		}
	}

	public int ID;
	public int prevChapterID;
	public string chapterName;
	public string sceneName = "Game";
	public int unlockPrice;
	/// <summary>Player level below which the stage is level-locked until bought.</summary>
	internal int requiredLevel;
	public int length;
	public float timelimit;
	public float obstacleChance;
	public WaveParams[] zombieWaves;
	public Boss bossChapter;
	public int bossPosition;

	readonly GSReward[] reward;
	readonly Task[] tasks;

	const int Won = 1, Claimed = 2, Unlocked = 4;
	int progress;

	public DWChapter(int id, int prevChapterID, string chapterName, int length, float timelimit, float obstacleChance, WaveParams[] zombieWaves, GSReward[] reward, params Task[] tasks)
	{
		this.ID = id;
		this.prevChapterID = prevChapterID;
		this.chapterName = chapterName;
		this.length = length;
		this.timelimit = timelimit;
		this.obstacleChance = obstacleChance;
		this.zombieWaves = zombieWaves;
		this.reward = reward;
		this.tasks = tasks;
	}

	/// <summary>Mission i of this stage has the ID ID * 10 + i.</summary>
	public int GetMissionID(int i)
	{
		return ID * 10 + i;
	}

	internal void BuildMissions()
	{
		for (int i = 0; i < tasks.Length; i++)
			new DWMission(GetMissionID(i), tasks[i].type, tasks[i].value, i, tasks[i].skipPrice);
	}

	internal void Load()
	{
		progress = PlayerPrefs.GetInt("chapter" + ID, 0);
	}

	internal void Save()
	{
		PlayerPrefs.SetInt("chapter" + ID, progress);
	}

	void Set(int flag, bool on)
	{
		progress = on ? progress | flag : progress & ~flag;
		DWChapters.Save();
	}

	public void GetMissionStatus(out bool main, out bool free, out bool challenge)
	{
		main = DWMission.isMissionComplete(GetMissionID(0));
		free = DWMission.isMissionComplete(GetMissionID(1));
		challenge = DWMission.isMissionComplete(GetMissionID(2));
	}

	/// <summary>Single-run missions take this run's values; the TotalChapter ones add them up.</summary>
	public void UpdateMissions(int coins, int points, int distance, int kills, float time = 0f, bool runEnded = false, bool won = false)
	{
		for (int i = 0; i < tasks.Length; i++)
			DWMission.GetMissionByID(GetMissionID(i)).UpdateProgress(coins, points, distance, kills, time, runEnded, won);
		DWChapters.Save();
	}

	public GSReward[] GetReward()
	{
		return reward;
	}

	/// <summary>Player level too low, unless bought open with LevelUnlock.</summary>
	public bool isLevelLocked()
	{
		return (progress & Unlocked) == 0 && PlayerInfo.Level < requiredLevel;
	}

	/// <summary>Level-locked, or the previous stage is not completed; buying opens both.</summary>
	public bool isLocked()
	{
		DWChapter prev = DWChapters.GetChapterById(prevChapterID);
		return (progress & Unlocked) == 0 && (isLevelLocked() || (prev != null && !prev.isCompleted()));
	}

	public void LevelUnlock()
	{
		Set(Unlocked, true);
	}

	/// <summary>Won (the finish gate, or the boss, reached) and all three missions done.</summary>
	public bool isCompleted()
	{
		bool main, free, challenge;
		GetMissionStatus(out main, out free, out challenge);
		return safeZoneReached() && main && free && challenge;
	}

	public bool safeZoneReached()
	{
		return (progress & Won) != 0;
	}

	public void SetWon()
	{
		Set(Won, true);
	}

	public bool isRewardClaimed()
	{
		return (progress & Claimed) != 0;
	}

	public void setClaimed(bool claimed)
	{
		Set(Claimed, claimed);
	}

	public void SetClaimedReward()
	{
		setClaimed(true);
	}
}
