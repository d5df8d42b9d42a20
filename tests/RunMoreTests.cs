using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A survival run in the Game scene with the molotov and Multicoins equipped: special powers, the molotov, pause and quit.
/// </summary>
public class RunMoreTests : TestBase
{
	GameController game;

	/// <summary>
	/// Each test builds one run with the tutorial marked done, no chapter selected (a survival
	/// run), and one molotov and one Multicoins in the two support slots.
	/// </summary>
	public RunMoreTests()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
		Global.Init();
		DWChapters.Load();
		DWChapters.selectedChapter = null;
		// One of each, so the molotov test can see the count fall to 0 after a single throw.
		PlayerInfo.molotovAmount = PlayerInfo.multicoinsAmount = 1;
		DWEquipmentManager.EquipFirstSupport(SupportType.Molotov);
		DWEquipmentManager.EnableSecondSupportSlot();
		DWEquipmentManager.EquipSecondSupport(SupportType.Multicoins);
		game = StartGame();
		// No powerup appears on the road by chance, so none changes the coins or the powers during
		// a test.
		game.townBuilder.roadItemSpawner.powerupSpawnChance = 0;
	}

	/// <summary>
	/// Only the living zombies of the spawner's list.
	/// </summary>
	static ZombieAI[] Zombies => ZombieSpawner.ZombiList.OfType<ZombieAI>().Where(z => !z.isDead).ToArray();

	static void Press(string button) => GameObject.Find(button).GetComponent<Button>().Press();

	[Fact]
	public void FuryDoublesTheDamageForItsDurationThenEnds()
	{
		var powers = game.specialPowers;
		// Fury is not full yet, so this press must leave it off.
		Press("furryButton");
		Assert.False(powers.furyActive);

		powers.SetFuryProgress(1);
		Press("furryButton");
		Assert.True(powers.furyActive);
		// While active, fury doubles the damage and its readiness is spent to 0.
		Assert.Equal((2f, 0f), (powers.damageMultiplier, powers.furyReady));
		float start = Time.time;

		RunUntil(() => !powers.furyActive);
		// Fury lasts about seven seconds; the 0.1 margin allows for step rounding.
		Assert.InRange(Time.time - start, 6.9f, 7.1f);
		Assert.Equal(1f, powers.damageMultiplier);
	}

	/// <summary>Runs a second and tells whether the robot ran on (the town moved under it).</summary>
	bool RunsOn()
	{
		int distance = game.DistanceTravelled;
		Engine.Run(60);
		return game.DistanceTravelled > distance;
	}

	[Fact]
	public void AFlyTakesOffLandsAndTheRobotRunsOn()
	{
		var powers = game.specialPowers;
		powers.SetFlyProgress(1);
		Press("flyButton");
		// The robot keeps running while it flies, and when the flight ends.
		Assert.True(powers.flyActive && PlayerControl.instance.SpecialPowers);
		Assert.True(RunsOn());

		RunUntil(() => !powers.flyActive);
		Assert.False(PlayerControl.instance.SpecialPowers);
		Assert.True(RunsOn());
	}

	[Fact]
	public void AThrownMolotovHoldsTheRobotForTheThrowThenItRunsOn()
	{
		// The first support slot holds the molotov.
		Press("primarySuport");
		Engine.Run(2);
		Assert.Equal(0, PlayerInfo.molotovAmount);
		// While the throw lasts, the town does not move under the robot.
		Assert.False(RunsOn());

		RunUntil(() => !PlayerControl.instance.SpecialPowers, 120);
		Assert.True(RunsOn());
	}

	[Fact]
	public void APunchStunsTheZombiesSoTheyStandStill()
	{
		RunUntil(() => Zombies.Length > 0);
		var zombies = Zombies;
		game.specialPowers.SetPunchProgress(1);
		game.specialPowers.SetFuryProgress(1);
		// Punch starts first; while it runs, a full fury cannot be started.
		Press("powerpunchButon");
		Press("furryButton");
		Assert.False(game.specialPowers.furyActive);
		Engine.Run(2);
		// Positions are taken two steps in, once the stun holds.
		var at = zombies.Select(z => z.transform.localPosition).ToArray();

		Engine.Run(120);

		Assert.Equal(0f, game.specialPowers.punchReady);
		// Stunned zombies have not moved over 120 steps.
		Assert.Equal(at, zombies.Select(z => z.transform.localPosition).ToArray());
		// With the punch spent, the same full fury now starts.
		Press("furryButton");
		Assert.True(game.specialPowers.furyActive);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APauseStopsTheTimeTheTownAndTheZombiesUntilResumed()
	{
		RunUntil(() => Zombies.Length > 0);
		// The robot's timer halts too; an action that starts it again is kept.
		var timer = game.cap.GetComponent<CapTimer>();
		int fired = 0;
		Action again = null;
		// The action restarts the timer from its own callback once, so two firings show that the
		// timer resumes and the restart took.
		again = () => { if (++fired == 1) timer.StartTimer(0.25f, again); };
		timer.StartTimer(0.25f, again);
		Press("ButtonPause");
		var zombies = Zombies;
		var at = zombies.Select(z => z.transform.position).ToArray();
		var (town, time) = (game.town.town.localPosition, game.GetRunTimer().GetTime());

		Engine.Run(120);
		// Nothing moved, the run's clock stood still, and the pending action did not fire.
		Assert.Equal((town, time, 0), (game.town.town.localPosition, game.GetRunTimer().GetTime(), fired));
		Assert.Equal(at, zombies.Select(z => z.transform.position).ToArray());

		Press("ButtonContinue");
		// Continue does not make the run playable at once, so the test waits for that.
		RunUntil(() => game.IsPlaying());
		Engine.Run(30);
		Assert.True(game.GetRunTimer().GetTime() > time);
		Assert.NotEqual(town, game.town.town.localPosition);
		RunUntil(() => fired == 2, 60);
	}

	[Fact]
	public void QuittingARunPaysItsCoinsMultipliedByMulticoinsAndGoesBackToTheMenuHome()
	{
		int coins = PlayerInfo.Coins;
		// With Multicoins equipped, 25 coins are doubled: the popup shows 50 and 50 are paid.
		game.coinsThisRun = 25;
		Press("ButtonPause");
		// Pausing shows the RunFinished popup, which lists the run's coins.
		Assert.Contains("COINS 50", game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>().textContents.text);
		Press("ButtonQuit");
		RunUntil(() => SceneManager.GetActiveScene().name == "Menu");

		Assert.Equal(coins + 50, PlayerInfo.Coins);
		Assert.Equal(MenuPane.Home, DWMenuController.backFromGameTo);
	}

	[Fact]
	public void QuittingWithAnAdLongerThanFiveSecondsLoadsTheMenuHomeOnce()
	{
		DWMenuController.backFromGameTo = MenuPane.Story; // left by an earlier story run
		// Raises the game count so that this quit shows an interstitial.
		AdManager.gameCount += 2;
		var close = MoPubManager.onInterstitialShownEvent;
		MoPubManager.onInterstitialShownEvent = null; // the ad stays up
		Press("ButtonPause");
		Press("ButtonQuit");
		// The menu loads even though the ad has not closed.
		RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
		Assert.Equal(MenuPane.Home, DWMenuController.backFromGameTo);

		var menu = UnityEngine.Object.FindObjectOfType<GSMenuManager>();
		MoPubManager.onInterstitialShownEvent = close;
		// If closing the ad loaded the menu again, the menu found here would be destroyed and
		// would test false.
		close("ad");
		Engine.Run(2);
		Assert.True(menu);
	}
}
