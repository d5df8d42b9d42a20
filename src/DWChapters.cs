using UnityEngine;
using Task = DWChapter.Task;

/// <summary>
/// The stage table and the player's progress on it. Story stages open in order, each once the one
/// before it is completed, or bought open for unlockPrice skulls; ids 11001-11999 are special
/// stages beside the story; 61441 is the tutorial run. The first stage ends in the boss arena, where
/// the tutorial shows the fury power.
/// </summary>
public static class DWChapters
{
	/// <summary>The stage the next run plays; null for a survival or try run.</summary>
	public static DWChapter selectedChapter { get; set; }

	static bool missionsBuilt;

	// id, previous, name, segments, time limit (-1 none), obstacle chance, waves, reward, missions
	static readonly DWChapter[] chapters =
	{
		new DWChapter(1, -1, "STAGE 01", 24, 90f, .2f,
			new[] { new WaveParams(2f, 4f, 12, 0, 0, 3f), new WaveParams(1.5f, 3f, 24, 0, 0) },
			new[] { new GSReward(GSRewardType.Coins, 500), new GSReward(GSRewardType.BulletsRegular, 100) },
			new Task(MissionType.Distance, 40, 10), new Task(MissionType.Kills, 15, 10), new Task(MissionType.Coins, 100, 15)) { bossChapter = new DWChapter.Boss(0, 3f, 3, 0) },
		new DWChapter(2, 1, "STAGE 02", 8, 100f, .3f,
			new[] { new WaveParams(1.8f, 3.5f, 10, 0, 0, 3f), new WaveParams(1.5f, 3f, 12, 1, 1) },
			new[] { new GSReward(GSRewardType.Coins, 800), new GSReward(GSRewardType.Crystals, 10) },
			new Task(MissionType.Distance, 40, 15), new Task(MissionType.KillsTotalChapter, 60, 20), new Task(MissionType.TimeBelow, 90, 20)) { unlockPrice = 20 },
		new DWChapter(3, 2, "STAGE 03", 10, 110f, .35f,
			new[] { new WaveParams(1.5f, 3f, 12, 0, 1, 3f), new WaveParams(1.2f, 2.5f, 14, 1, 1) },
			new[] { new GSReward(GSRewardType.Coins, 1200), new GSReward(GSRewardType.Rocket, 2) },
			new Task(MissionType.Coins, 250, 20), new Task(MissionType.Kills, 30, 20), new Task(MissionType.DistanceTotalChapter, 150, 25)) { unlockPrice = 40, requiredLevel = 3 },
		new DWChapter(4, 3, "STAGE 04", 10, 120f, .4f,
			new[] { new WaveParams(1.5f, 2.5f, 14, 1, 1, 3f), new WaveParams(1f, 2f, 16, 1, 2) },
			new[] { new GSReward(GSRewardType.Crystals, 25), new GSReward(GSRewardType.Medpack, 2) },
			new Task(MissionType.Kills, 40, 25), new Task(MissionType.TimeMin, 60, 25), new Task(MissionType.CoinsTotalChapter, 1000, 30)) { unlockPrice = 60, bossChapter = new DWChapter.Boss(0, 2f, 5, 1), bossPosition = 8 },
		new DWChapter(5, 4, "STAGE 05", 12, 130f, .45f,
			new[] { new WaveParams(1.2f, 2.5f, 16, 1, 2, 3f), new WaveParams(1f, 2f, 18, 1, 2) },
			new[] { new GSReward(GSRewardType.Coins, 2000), new GSReward(GSRewardType.BulletsPiercing, 50) },
			new Task(MissionType.Distance, 60, 30), new Task(MissionType.Kills, 50, 30), new Task(MissionType.TimeBelow, 120, 35)) { unlockPrice = 80, requiredLevel = 5 },
		new DWChapter(11001, -1, "SPECIAL 01", 8, 60f, .5f,
			new[] { new WaveParams(1f, 2f, 20, 1, 2) },
			new[] { new GSReward(GSRewardType.Crystals, 30), new GSReward(GSRewardType.Energy, 5) },
			new Task(MissionType.Kills, 40, 30), new Task(MissionType.Coins, 300, 30), new Task(MissionType.TimeBelow, 60, 35)) { unlockPrice = 50, requiredLevel = 5 },
		new DWChapter(61441, -1, "TUTORIAL", 4, -1f, 0f,
			new[] { new WaveParams(3f, 5f, 5, 0, 0) },
			new[] { new GSReward(GSRewardType.Coins, 200), new GSReward(GSRewardType.BulletsRegular, 50) },
			new Task(MissionType.Distance, 20, 5), new Task(MissionType.Kills, 3, 5), new Task(MissionType.Coins, 10, 5)),
	};

	public static DWChapter[] GetAllChapters()
	{
		return chapters;
	}

	/// <summary>Null for an id not in the table, such as -1 (no previous stage).</summary>
	public static DWChapter GetChapterById(int id)
	{
		foreach (var c in chapters)
			if (c.ID == id)
				return c;
		return null;
	}

	public static bool IsSpecialChapter(int id)
	{
		return id > 11000 && id < 12000;
	}

	/// <summary>The last story stage open to play, 0 when none.</summary>
	public static int GetLastUnlocked()
	{
		int last = 0;
		foreach (var c in chapters)
			if (c.ID < 11000 && !c.isLocked())
				last = c.ID;
		return last;
	}

	public static int GetLastUnlockedStage()
	{
		return GetLastUnlocked();
	}

	/// <summary>
	/// Builds the missions once (before their saved progress is read, as DWMission needs), then
	/// reads the saved missions and each stage's progress.
	/// </summary>
	public static void Load()
	{
		if (!missionsBuilt)
			foreach (var c in chapters)
				c.BuildMissions();
		missionsBuilt = true;
		DWMission.setCompletedMissions(new int[0]);
		DWMission.LoadMissions();
		foreach (var c in chapters)
			c.Load();
	}

	public static void Save()
	{
		foreach (var c in chapters)
			c.Save();
		DWMission.SaveMissions();
		PlayerPrefs.Save();
	}
}
