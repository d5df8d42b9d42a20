/*
 * Drives the story stages through the menu as a player would. Helpers press the Main, GameMode and
 * Map panel buttons by child name, and WinRun reports a finished run straight to the selected
 * chapter. Each test starts from the fresh profile TestBase sets up, so stage 2 stays locked until
 * a test wins or unlocks it. Some tests build the DW menu objects by hand in Engine.Build and call
 * their handlers with SendMessage. They then check chapter state, currencies and panel visibility,
 * and most end by asserting no logged engine exceptions.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using PanelType = GSMenuManager.MenuPanelType;

public class StageTests : TestBase
{
	static GSMenuPanel GetPanel(PanelType type) => GSMenuManager.instance.GetPanel(type);
	/// <summary>
	/// Finds the child by its exact name and presses its Button; a wrong name leaves Find with
	/// nothing, and the call on its result throws.
	/// </summary>
	static void Press(Component c, string button) => c.transform.Find(button).GetComponent<UnityEngine.UI.Button>().Press();
	/// <summary>
	/// Returns null when no map tile has that chapter id, so a Press on it then throws.
	/// </summary>
	static GSMapChapterTile Tile(int id) => System.Array.Find(GetPanel(PanelType.Map).GetComponent<GSPanelMap>().chapterTiles, t => t.chapterId == id);

	/// <summary>Main, Play, Story, then the stage's tile on the map.</summary>
	static void ChooseOnMap(int id)
	{
		Press(GetPanel(PanelType.Main), "ButtonPlay");
		Press(GetPanel(PanelType.GameMode), "ButtonStory");
		Press(Tile(id), "Button");
	}

	/// <summary>The end of a won run, as GameController.WinLevel and its mission check report it.</summary>
	static void WinRun(int coins, int distance, int kills)
	{
		DWChapters.selectedChapter.SetWon();
		// Only coins, distance and kills vary between calls; the other arguments stay fixed, so
		// tests differ only in which task goals the run meets.
		DWChapters.selectedChapter.UpdateMissions(coins, 0, distance, kills, 60f, true, true);
	}

	[Fact]
	public void ChoosingAStageOnTheMapSelectsItAndShowsItsThreeTasks()
	{
		Open("Menu");
		ChooseOnMap(1);

		Assert.Equal(1, DWChapters.selectedChapter.ID);
		var tasks = GetPanel(PanelType.Tasks).GetComponent<GSPanelTasks>();
		Assert.True(tasks.gameObject.activeSelf);
		// Each of the three task rows must show the description of the mission the chapter lists
		// at that index.
		for (int i = 0; i < 3; i++)
			Assert.Equal(DWMission.GetMissionByID(DWChapters.selectedChapter.GetMissionID(i)).description, tasks.tasks[i].textTaskName.text);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ALockedStageCannotBePlayedAndAPricedOneUnlocksForItsPrice()
	{
		Open("Menu");
		ChooseOnMap(2);
		// A chosen chapter of -1 means none was taken: stage 2 is locked on a new profile, so a
		// popup shows instead.
		Assert.Equal(-1, GSMenuManager.instance.GetChosenChapter());
		Assert.True(GSMenuManager.instance.popupsManager.IsAnyPopupVisible());

		// The story stage screen, with stage 1 won but its tasks not all done.
		DWStagePane pane = null;
		// Only the fields that the stage pane's handlers use here are filled in, on objects made
		// inside Engine.Build.
		Engine.Build(() =>
		{
			var menu = DWMenuController.instance = new GameObject("DWMenu").AddComponent<DWMenuController>();
			menu.story = new GameObject("Story").AddComponent<DWStoryModePane>();
			menu.stage = pane = new GameObject("Stage").AddComponent<DWStagePane>();
			pane.missions = new[] { new GameObject("M0").AddComponent<DWMissionView>(), new GameObject("M1").AddComponent<DWMissionView>(), new GameObject("M2").AddComponent<DWMissionView>() };
			pane.lockOtherSkull = new GameObject("Skull").transform;
			pane.unlockPriceOtherLock = new GameObject("Price").AddComponent<TextMesh>();
			pane.unlockPriceOtherLock.gameObject.AddComponent<MeshRenderer>();
		});
		DWChapters.GetChapterById(1).SetWon();
		DWMenuController.instance.SelectStage(2);
		int energy = DWEnergyManager.energy;
		// Playing a locked stage must spend no energy and must leave the bottom menu hidden.
		pane.SendMessage("PlayClick");
		Assert.Equal(energy, DWEnergyManager.energy);
		Assert.False(pane.bottomMenu.activeSelf);

		// With 25 crystals added, ending at StartCrystals + 5 means the unlock took exactly 20;
		// the stage is then open and its bottom menu shows.
		PlayerInfo.AddDiamonds(25);
		pane.SendMessage("LevelUnlockClick");
		Assert.Equal(StartCrystals + 5, PlayerInfo.Diamonds);
		Assert.False(DWChapters.GetChapterById(2).isLocked());
		Assert.True(pane.bottomMenu.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheStoryMapLetsTheStagesOfAScreenBeChosenOnceAStageOpensThatScreen()
	{
		Open("Menu");
		// The DW story map: two screens 10 apart, a stage tile with its collider on the second.
		DWStoryModePane story = null;
		GameObject tile = null;
		Engine.Build(() =>
		{
			story = new GameObject("Story").AddComponent<DWStoryModePane>();
			story.map = new GameObject("Map").transform;
			story.mapFog = new[] { new GameObject("Fog1"), new GameObject("Fog2") };
			// The fog screens sit at x 0 and x 10, so the tile at x 5 lies between them.
			story.mapFog[1].transform.position = new Vector3(10, 0, 0);
			story.mapFog0 = new GameObject("Fog0");
			tile = new GameObject("Stage4").AddComponent<BoxCollider>().gameObject;
			tile.transform.parent = story.map;
			tile.transform.position = new Vector3(5, 0, 0);
		});
		// While stage 4 is locked the tile is hidden; after unlocking it, a second refresh must
		// show it.
		story.RefreshMapFog();
		Assert.False(tile.activeSelf);
		DWChapters.GetChapterById(4).LevelUnlock();
		story.RefreshMapFog();
		Assert.True(tile.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void AWonRunMarksTheStageWonCompletesTheMetTasksAndOpensTheNextStageOnceAllAreDone()
	{
		Open("Menu");
		ChooseOnMap(1);
		// 150 coins and 500 distance meet stage 1's coin and distance tasks, but 5 kills miss the
		// kill task, so stage 2 stays locked.
		WinRun(150, 500, 5);

		var stage = DWChapters.GetChapterById(1);
		bool distance, kills, coins;
		stage.GetMissionStatus(out distance, out kills, out coins);
		Assert.True(stage.safeZoneReached());
		Assert.True(distance && coins && !kills);
		Assert.True(DWChapters.GetChapterById(2).isLocked());

		// A second win with 20 kills meets the last task; after Menu reloads, stage 2 can be
		// chosen and is the last unlocked.
		WinRun(0, 0, 20);
		SceneManager.LoadScene("Menu");
		Engine.Run(2);
		ChooseOnMap(2);
		Assert.Equal(2, DWChapters.selectedChapter.ID);
		Assert.Equal(2, DWChapters.GetLastUnlocked());
	}

	[Fact]
	public void TheStageRewardIsClaimedOnceAndStaysClaimedAfterARestart()
	{
		// A real temp file lets PlayerPrefs outlast the Engine.Reset below, the way saved data
		// outlasts a restart.
		var file = Path.GetTempFileName();
		PlayerPrefs.FilePath = file;
		PlayerPrefs.SetInt("comicSeen", 0);
		Open("Menu");
		ChooseOnMap(1);
		WinRun(150, 500, 20);
		int coins = PlayerInfo.Coins;

		SceneManager.LoadScene("Menu");
		Engine.Run(2);
		// Reloading the menu pays stage 1's reward of 500 coins and shows the completed popup.
		Assert.Equal(coins + 500, PlayerInfo.Coins);
		Assert.True(GSMenuManager.instance.popupLevelCompleted.gameObject.activeSelf);

		// Resets and registers the scenes again as a restart does, with the same prefs file; the
		// claimed flag and coin total must come back from it with no second payment or popup.
		Engine.Reset();
		Scenes.Register();
		PlayerPrefs.FilePath = file;
		Open("Menu");
		File.Delete(file);
		Assert.True(DWChapters.GetChapterById(1).isRewardClaimed());
		Assert.Equal(coins + 500, PlayerInfo.Coins);
		Assert.False(GSMenuManager.instance.popupLevelCompleted.gameObject.activeSelf);
	}
}
