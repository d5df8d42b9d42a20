using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using UIButton = UnityEngine.UI.Button;
using P = GSMenuManager.MenuPanelType;
using Step = GSTutorialController.TutorialStep;

/// <summary>The Menu scene as the start builds it: panels, back key, stages, starting runs, rater, comic, tutorial, options.</summary>
public class MenuFlowTests : TestBase
{
	static GSMenuManager Menu => GSMenuManager.instance;
	static GSPopupsManager Popups => Menu.popupsManager;

	/// <summary>
	/// The Loader is registered with an empty build, so a started run stops at the Loader scene.
	/// </summary>
	public MenuFlowTests() => Engine.RegisterScene("Loader", 3, () => { });

	/// <summary>A launch after the first one: the comic seen and, unless asked, the tutorial done.</summary>
	static void OpenMenu(bool tutorialDone = true)
	{
		if (tutorialDone) PlayerPrefs.SetInt("tutorialStep", (int)Step.END);
		Open("Menu");
	}

	/// <summary>
	/// Goes through Press, so a button that isn't interactable does nothing, as with a real press.
	/// </summary>
	static void Press(P panel, string button) => Menu.GetPanel(panel).transform.Find(button).GetComponent<UIButton>().Press();
	static UIButton Back => Menu.panelCommonControls.objectButtonBack.GetComponent<UIButton>();
	static T On<T>(P panel) => Menu.GetPanel(panel).GetComponent<T>();
	/// <summary>
	/// Popup buttons answer on touch down, not on a click.
	/// </summary>
	static void Touch(GameObject popup, string button) => popup.transform.Find(button).GetComponent<ButtonWithEvent>().OnTouchDown();

	static void Escape()
	{
		Input.PressKey(KeyCode.Escape);
		// The key is read during the frame, so one step must follow the press.
		Engine.Step();
	}

	static void OpenFirstStage()
	{
		Press(P.Main, "ButtonPlay");
		Press(P.GameMode, "ButtonStory");
		On<GSPanelMap>(P.Map).chapterTiles[0].transform.Find("Button").GetComponent<UIButton>().Press();
	}

	// ---- panels and the back key ----

	[Fact]
	public void BackKeyAndBackButtonWalkThePanelsBackToMain()
	{
		OpenMenu();
		Press(P.Main, "ButtonPlay");
		Assert.Equal(P.GameMode, Menu.GetActivePanel());
		Press(P.GameMode, "ButtonStory");
		Assert.Equal(P.Map, Menu.GetActivePanel());

		Escape();
		Assert.Equal(P.GameMode, Menu.GetActivePanel());
		Back.Press();
		Assert.Equal(P.Main, Menu.GetActivePanel());
		// The back button is hidden on Main.
		Assert.False(Back.gameObject.activeSelf);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void EscapeOnMainAsksToQuitAndOnlyYesQuits()
	{
		// From the boot scene, as the start opens the menu (the back key's listener made there first).
		PlayerPrefs.SetInt("tutorialStep", (int)Step.END);
		Engine.OpenScene(Scenes.Boot);
		RunUntil(() => GSMenuManager.instance && Menu.GetActivePanel() == P.Main);
		var prompt = Popups.GetPopupByType(GSPopup.Type.YesNo);
		Escape();
		Assert.True(prompt.activeSelf);
		Assert.Equal("Are you sure you want to exit the game?", prompt.GetComponent<DWYesNoPopupView>().question.text);
		Touch(prompt, "ButtonNo");
		Assert.False(prompt.activeSelf);
		Assert.False(Engine.QuitRequested);

		Escape();
		Touch(prompt, "ButtonYes");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void APopupsAnswerMayAskAgainAndGetsTheNextAnswer()
	{
		OpenMenu();
		var prompt = Popups.GetPopupByType(GSPopup.Type.YesNo);
		var answers = new System.Collections.Generic.List<bool>();
		System.Action<bool> ask = null;
		// Each answer may open the same popup again with a new callback. Each touch must reach the
		// latest one, and after the third answer nothing more is asked.
		ask = yes => { answers.Add(yes); if (answers.Count < 3) Popups.ShowYesNoPopup(ask, null, "And then?", null, null); };
		Popups.ShowYesNoPopup(ask, null, null, null, null);
		Touch(prompt, "ButtonNo");
		Touch(prompt, "ButtonYes");
		Touch(prompt, "ButtonNo");
		Assert.Equal(new[] { false, true, false }, answers);

		// The info popup (the DW menu's), closed by the back key.
		DWInfoPopupView info = null;
		Engine.Build(() =>
		{
			info = new GameObject("Info").AddComponent<DWInfoPopupView>();
			(info.title, info.message, info.button) = (new GameObject("T").AddComponent<TextMesh>(), new GameObject("M").AddComponent<TextMesh>(), new GameObject("B").AddComponent<TextMesh>());
		});
		int closed = 0;
		System.Action again = null;
		// The first close reopens the popup and the second doesn't, so closed ends at 2 with the
		// popup hidden.
		again = () => { if (++closed < 2) info.Show(closeCallback: again); };
		info.Show(closeCallback: again);
		info.HardwareBackAction();
		info.HardwareBackAction();
		Assert.Equal((2, false), (closed, info.gameObject.activeSelf));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void BackKeyWaitsForTheTutorialAndForAnOpenPopup()
	{
		OpenMenu(tutorialDone: false);
		Press(P.Main, "ButtonShop");
		Escape();
		Assert.Equal(P.Shop, Menu.GetActivePanel());

		var tutorial = GSTutorialController.instance;
		// Steps are finished one by one until none is left, so that only the popup can hold the
		// key.
		while (tutorial.IsTutorialInProgress())
			tutorial.FinishTutorialStep(tutorial.GetCurrentStep());
		Popups.ShowPopup(GSPopup.Type.NoMoney);
		Escape();
		Assert.Equal(P.Shop, Menu.GetActivePanel());
		Popups.HideAllPopups();
		Escape();
		Assert.Equal(P.Main, Menu.GetActivePanel());
	}

	// ---- stage map, tasks and skipping ----

	[Fact]
	public void SkippingATaskSpendsItsCrystalsAndBackLeavesTheStageForTheMap()
	{
		OpenMenu();
		// Brings the crystals to 12. The first skip costs 10 and leaves 2, too few for the second
		// task, which stays open and unpaid.
		PlayerInfo.AddDiamonds(12 - StartCrystals);
		OpenFirstStage();
		var task = On<GSPanelTasks>(P.Tasks).tasks;
		Assert.Equal("10", task[0].textTaskSkipPrice.text);

		task[0].transform.Find("ButtonSkip").GetComponent<UIButton>().Press();
		task[1].transform.Find("ButtonSkip").GetComponent<UIButton>().Press();
		Assert.Equal(2, PlayerInfo.Diamonds);
		Assert.Equal((true, false), (DWMission.isMissionComplete(10), DWMission.isMissionComplete(11)));
		Assert.Equal((false, true), (task[0].buttonSkip.activeSelf, task[1].buttonSkip.activeSelf));

		Back.Press();
		Assert.Equal(P.Map, Menu.GetActivePanel());
		// -1 means no stage is chosen.
		Assert.Equal(-1, Menu.GetChosenChapter());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void WithNoAmmoAStageIsNotChosenAndOkOpensTheEquipment()
	{
		OpenMenu();
		PlayerInfo.bulletsNormal = 0;
		OpenFirstStage();
		var popup = Popups.GetPopupByType(GSPopup.Type.Common).GetComponent<GSPopupCommon>();
		Assert.Equal(Lang.instance.no_ammo_txt, popup.textTitle.text);
		popup.transform.Find("ButtonOK").GetComponent<UIButton>().Press();
		Assert.Equal(P.Equipment, Menu.GetActivePanel());
		Assert.Equal(-1, Menu.GetChosenChapter());
	}

	[Fact]
	public void SkippingTheLastTaskOfAWonStagePaysItsReward()
	{
		OpenMenu();
		DWChapters.GetChapterById(1).SetWon();
		DWMission.completeMission(10);
		DWMission.completeMission(11);
		// Enough crystals to skip the third task, whose reward is checked as 500 coins.
		PlayerInfo.AddDiamonds(15);
		int coins = PlayerInfo.Coins;
		OpenFirstStage();

		On<GSPanelTasks>(P.Tasks).tasks[2].transform.Find("ButtonSkip").GetComponent<UIButton>().Press();
		Assert.Equal(coins + 500, PlayerInfo.Coins);
		Assert.True(Menu.popupLevelCompleted.gameObject.activeSelf);
	}

	// ---- starting runs ----

	[Fact]
	public void PlayOnAChosenStageSpendsEnergyAndLoadsTheGameThroughTheLoader()
	{
		OpenMenu();
		OpenFirstStage();
		Press(P.Main, "ButtonPlay");
		// The scene change takes effect on the next frame.
		Engine.Step();

		Assert.Equal("Loader", SceneManager.GetActiveScene().name);
		Assert.Equal("Game", DWGameLoader.levelToLoad);
		Assert.Equal(1, DWChapters.selectedChapter.ID);
		Assert.Equal(DWEnergyManager.maxEnergy - 1, DWEnergyManager.energy);
	}

	[Fact]
	public void SurvivalNeedsAmmoAndEnergyAndARefusedStartCostsNothing()
	{
		OpenMenu();
		PlayerInfo.AddXP(10000);
		int energy = DWEnergyManager.energy;
		DWChapters.selectedChapter = DWChapters.GetChapterById(1);
		PlayerInfo.bulletsNormal = 0;
		Press(P.Main, "ButtonPlay");
		Press(P.GameMode, "ButtonSurvival");
		Assert.Equal(Lang.instance.no_ammo_txt, Popups.GetPopupByType(GSPopup.Type.Common).GetComponent<GSPopupCommon>().textTitle.text);
		Assert.Equal(energy, DWEnergyManager.energy);

		PlayerInfo.bulletsNormal = 50;
		// Spends all the energy, leaving 0.
		DWEnergyManager.UseEnergy(energy);
		Press(P.GameMode, "ButtonSurvival");
		Assert.True(Popups.GetPopupByType(GSPopup.Type.LowEnergy).activeSelf);
		// With the low-energy popup up, a frame later the menu is still loaded.
		Engine.Step();
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);

		DWEnergyManager.AddEnergy(1);
		Press(P.GameMode, "ButtonSurvival");
		Engine.Step();
		Assert.Equal("Loader", SceneManager.GetActiveScene().name);
		// Survival clears the chosen stage set above.
		Assert.Null(DWChapters.selectedChapter);
		Assert.Equal(0, DWEnergyManager.energy);
	}

	// ---- energy ----

	[Fact]
	public void EndlessEnergyStartsARunWithNoEnergyLeft()
	{
		OpenMenu();
		PlayerInfo.Award(new GSReward(GSRewardType.EndlessEnergy, 1));
		// With endless energy, a run starts from 0 and leaves it at 0.
		DWEnergyManager.UseEnergy(DWEnergyManager.maxEnergy);
		OpenFirstStage();
		Press(P.Main, "ButtonPlay");
		Engine.Step();

		Assert.Equal("Loader", SceneManager.GetActiveScene().name);
		Assert.Equal(0, DWEnergyManager.energy);
	}

	// ---- rate prompt ----

	[Fact]
	public void AfterFiveRunsTheMenuAsksForARatingAndTheBackKeyAnswersLater()
	{
		// Five runs reach the prompt's threshold; the next test shows that four don't.
		for (int i = 0; i < 5; i++) DWRaterManager.OnRun();
		OpenMenu();
		var prompt = Popups.GetPopupByType(GSPopup.Type.RateUs);
		Assert.True(prompt.activeSelf);

		Escape();
		Assert.False(prompt.activeSelf);
		// raterState becomes 1 for later, 2 for never and 3 for rated, as these tests read it.
		Assert.Equal(1, PlayerPrefs.GetInt("raterState"));
	}

	[Fact]
	public void TheRatingPromptWaitsForFiveRunsAndComesOncePerSession()
	{
		for (int i = 0; i < 4; i++) DWRaterManager.OnRun();
		OpenMenu();
		Assert.False(Popups.GetPopupByType(GSPopup.Type.RateUs).activeSelf);

		DWRaterManager.OnRun();
		// No OpenMenu here: tutorialStep is already set from the first opening.
		Open("Menu");
		var prompt = Popups.GetPopupByType(GSPopup.Type.RateUs);
		Touch(prompt, "ButtonRate");
		Assert.False(prompt.activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("raterState"));

		Open("Menu");
		Assert.False(Popups.GetPopupByType(GSPopup.Type.RateUs).activeSelf);
	}

	[Fact]
	public void APlayerWhoAnsweredNeverIsNotAskedAgain()
	{
		for (int i = 0; i < 5; i++) DWRaterManager.OnRun();
		OpenMenu();
		Touch(Popups.GetPopupByType(GSPopup.Type.RateUs), "ButtonNever");
		Assert.False(Popups.GetPopupByType(GSPopup.Type.RateUs).activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("raterState"));

		typeof(DWRaterManager).GetField("tried", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false); // a new session
		Open("Menu");
		Assert.False(Popups.GetPopupByType(GSPopup.Type.RateUs).activeSelf);
	}

	// ---- comic and tutorial ----

	[Fact]
	public void TheFirstLaunchShowsTheComicPagedByItsButtonsThenMainAndTheTutorial()
	{
		PlayerPrefs.DeleteKey("comicSeen");
		Open("Menu");
		var comic = Comic.instance;
		var first = comic.comicStrip.sprite;
		Assert.Equal(P.Comic, Menu.GetActivePanel());
		Assert.False(GSTutorialController.instance.IsTutorialActive());

		Press(P.Comic, "ButtonNextPage");
		Assert.NotSame(first, comic.comicStrip.sprite);
		Engine.Run(3 * 60);
		Press(P.Comic, "ButtonPrevPage");
		// The page turned back to stays its time, past the turns due before the presses.
		Engine.Run(4 * 60);
		Assert.Same(first, comic.comicStrip.sprite);
		Press(P.Comic, "ButtonNextPage");
		Press(P.Comic, "ButtonNextPage");
		Engine.Step();
		Assert.Equal(P.Main, Menu.GetActivePanel());
		// The default of 1 makes a missing key fail; the comic marks itself seen with 0.
		Assert.Equal(0, PlayerPrefs.GetInt("comicSeen", 1));
		Assert.True(GSTutorialController.instance.IsTutorialActive());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void TheBackKeySkipsTheComic()
	{
		PlayerPrefs.DeleteKey("comicSeen");
		Open("Menu");
		Escape();
		Assert.Equal(P.Main, Menu.GetActivePanel());
		Assert.True(Comic.seen);
		Assert.Equal(0, PlayerPrefs.GetInt("comicSeen", 1));
		// The comic's page turns end with it.
		Press(P.Main, "ButtonShop");
		// Long enough for any pending page turn to have come due; none may switch the panel.
		Engine.Run(13 * 60);
		Assert.Equal(P.Shop, Menu.GetActivePanel());
	}

	[Fact]
	public void ALaterLaunchPlaysTheTutorialAtOnce()
	{
		OpenMenu(tutorialDone: false);
		Assert.Equal(P.Main, Menu.GetActivePanel());
		Assert.Equal(Step.ClickStart, GSTutorialController.instance.GetCurrentStep());
		Assert.True(GSTutorialController.instance.IsTutorialActive());
	}

	[Fact]
	public void TheMenuWalkthroughAfterTheTutorialRunHoldsTheBackKey()
	{
		OpenMenu();
		bool? answer = null;
		// The popup is opened first. While the walkthrough holds the back key it must stay
		// unanswered, and once that is done the key answers it with no.
		Popups.ShowYesNoPopup(a => answer = a, "", "Quit?", "YES", "NO");
		TutorialManager.StartTutorialRun();
		TutorialManager.SetInGameCompleted();
		Escape();
		Assert.Null(answer);

		TutorialManager.SetCompleted();
		Escape();
		Assert.False(answer);
	}

	// ---- options ----

	[Fact]
	public void GyroSteeringIsSavedButKeptOnlyOnADeviceWithMotionSensors()
	{
		int changes = 0;
		EventExtensions.EventDelegate changed = () => changes++;
		Options.SteeringMethodChangedEvent += changed;
		Options.SteeringWithGyro = true;
		// Set twice to the same value, the event fires only once.
		Options.SteeringWithGyro = true;
		Options.SteeringMethodChangedEvent -= changed;
		Assert.Equal((1, 1), (changes, PlayerPrefs.GetInt("SteeringMethod")));

		// The test device has no motion sensors, so loading turns gyro steering off again.
		Options.Load();
		Assert.False(Options.SteeringWithGyro);
	}
}
