/*
 * Walks the tutorial as a new profile would. Each test writes its starting step to the
 * tutorialStep pref before the game starts, and Go waits for each step and answers it by pressing
 * the highlighted copy or by tapping. Run tests hold the primary fire button down through a
 * ButtonPress pointer-down so the robot keeps shooting. They then check the specials, the robot
 * staying alive, the arena win's return to the menu, and the shop's upgrade and ammo steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Step = GSTutorialController.TutorialStep;

/// <summary>The tutorial as a new profile walks it: the first stage's run, and the shop's steps in the menu.</summary>
public class TutorialTests : TestBase
{
	static GSTutorialController Tutorial => GSTutorialController.instance;

	/// <summary>Waits for the step's hint (a frame more, as a player would), then presses the copy of its target or taps the hint away.</summary>
	static void Go(Step step, int frames = 3600)
	{
		RunUntil(() => Tutorial.IsTutorialActive() && Tutorial.GetCurrentStep() == step, frames);
		// The extra frame lets the hint settle; a step with no copied target is dismissed by a
		// mouse press and release at the origin.
		Engine.Step();
		if (Tutorial.GetObjectCopy())
			Tutorial.GetObjectCopy().GetComponent<Button>().Press();
		else
		{
			Input.FeedMouse(Vector3.zero, true);
			Engine.Step();
			Input.FeedMouse(Vector3.zero, false);
		}
	}

	[Fact]
	public void TheFirstStagesRunLeadsFromTheStartThroughThePowersToThePortalAndTheRobotCannotDie()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)Step.S1Wait);
		Global.Init();
		DWChapters.Load();
		DWChapters.selectedChapter = DWChapters.GetChapterById(1);
		var game = StartGame();
		// Fire stays held from here on, so the robot keeps shooting while the steps advance.
		GameObject.Find("FirePrimary").GetComponent<ButtonPress>().OnPointerDown(new PointerEventData(null));

		foreach (var step in new[] { Step.S1Wait, Step.ShowJoystick, Step.ClickMuteAudio, Step.ClickSpecialPowerStun, Step.ClickSupportMeteor, Step.ClickSpecialPowerPunch, Step.ClickSpecialPowerFly })
			Go(step);
		Assert.True(game.specialPowers.flyActive);
		Go(Step.ShowPortalEntrance);
		// Passing the portal leaves the tutorial waiting on the arena's crate step, with the robot
		// still alive.
		Assert.Equal(Step.ClickOpenCrate, Tutorial.GetCurrentStep());
		Assert.True(game.IsPlaying() && game.IsPlayerAlive());
	}

	[Fact]
	public void TheTutorialRunPausedWhileTheAppIsAwayShootsAgainOnItsReturn()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)Step.S1Wait);
		Global.Init();
		DWChapters.Load();
		PlayerInfo.UpgradeWeapon(WeaponType.Bull, 1, false); // the tutorial run's weapon
		TutorialManager.StartTutorialRun();
		var game = StartGame();
		// A pause and resume must not stop the tutorial run's gun; weapon heat rising over 30
		// frames shows that it fired.
		Engine.Broadcast("OnApplicationPause", true);
		Engine.Broadcast("OnApplicationPause", false);

		GameObject.Find("FirePrimary").GetComponent<ButtonPress>().OnPointerDown(new PointerEventData(null));
		Engine.Run(30);
		Assert.True(game.weapon.primaryHeat > 0);
	}

	[Fact]
	public void TheArenaShowsTheCrateAndTheFuryAndItsWinLeadsBackToTheMenusCompletedStage()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)Step.ClickOpenCrate);
		DWChapters.Load();
		DWChapters.selectedChapter = DWChapters.GetChapterById(1);
		// Missions 10, 11 and 12 are marked complete before the run starts.
		for (int task = 10; task < 13; task++)
			DWMission.completeMission(task);
		StartGame();
		var game = EnterTheArena();
		GameObject.Find("FirePrimary").GetComponent<ButtonPress>().OnPointerDown(new PointerEventData(null));

		Go(Step.ClickOpenCrate);
		Go(Step.ClickSpecialPowerFury);
		Assert.True(game.specialPowers.furyActive);
		// The arena win and the trip back to the menu get four times the usual frame limit.
		Go(Step.ClickBackToLevel, 4 * 3600);
		Go(Step.ClickHideFirstCompleted);
		Assert.False(GSMenuManager.instance.popupLevelCompleted.gameObject.activeSelf);
		Assert.True(DWChapters.GetChapterById(1).isRewardClaimed());
	}

	[Fact]
	public void InTheShopTheStepsGoFromTheFirstUpgradeThroughTheAmmoTabToAnAmmoBuy()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)Step.ClickUpgradeFirstWeapon);
		Open("Menu");
		PlayerInfo.AddCoins(5000);
		int bullets = PlayerInfo.bulletsNormal;
		GSMenuManager.instance.GetPanel(GSMenuManager.MenuPanelType.Main).transform.Find("ButtonShop").GetComponent<Button>().Press();

		Go(Step.ClickUpgradeFirstWeapon);
		RunUntil(() => Tutorial.GetObjectCopy());
		Engine.Run(90);
		// The shop item whose upgrade dialog is open is the one being upgraded; the copy's label
		// must match its skip-wait text.
		var upgrading = System.Array.Find(Object.FindObjectsOfType<GSShopItem>(), i => i.containerUpgradeDialog.activeSelf);
		Assert.Equal(upgrading.textItemUpgradeSkipWaitText.text, Tutorial.GetObjectCopy().GetComponentInChildren<Text>().text);
		Go(Step.ClickFinishUpgrading);
		RunUntil(() => Tutorial.GetCurrentStep() == Step.ClickAmmoPanel);
		// Finishing the upgrade leaves the RadiatorBlaster at level 2 before the ammo steps begin.
		Assert.Equal(2, PlayerInfo.GetWeaponLevel(WeaponType.RadiatorBlaster));
		Go(Step.ClickAmmoPanel);
		Go(Step.ClickBuyAmmoCoins);
		// Buying ammo with coins adds normal bullets and moves the tutorial on to the crystal
		// claim step.
		Assert.Equal(Step.ClickClaimCrystals, Tutorial.GetCurrentStep());
		Assert.True(PlayerInfo.bulletsNormal > bullets);
	}
}
