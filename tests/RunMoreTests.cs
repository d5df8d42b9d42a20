using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A survival run in the Game scene: special powers, pause and quit. Fly and molotov are left out:
/// they wait for animation events the engine stand-in never fires.
/// </summary>
public class RunMoreTests : TestBase
{
	GameController game;

	public RunMoreTests()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
		Global.Init();
		DWChapters.Load();
		DWChapters.selectedChapter = null;
		game = StartGame();
		game.townBuilder.roadItemSpawner.powerupSpawnChance = 0;
	}

	static ZombieAI[] Zombies => ZombieSpawner.ZombiList.OfType<ZombieAI>().Where(z => !z.isDead).ToArray();

	static void Press(string button) => GameObject.Find(button).GetComponent<Button>().Press();

	[Fact]
	public void FuryDoublesTheDamageForItsDurationThenEnds()
	{
		var powers = game.specialPowers;
		Press("furryButton");
		Assert.False(powers.furyActive);

		powers.SetFuryProgress(1);
		Press("furryButton");
		Assert.True(powers.furyActive);
		Assert.Equal((2f, 0f), (powers.damageMultiplier, powers.furyReady));
		float start = Time.time;

		RunUntil(() => !powers.furyActive);
		Assert.InRange(Time.time - start, 6.9f, 7.1f);
		Assert.Equal(1f, powers.damageMultiplier);
	}

	[Fact]
	public void APunchStunsTheZombiesSoTheyStandStill()
	{
		RunUntil(() => Zombies.Length > 0);
		var zombies = Zombies;
		game.specialPowers.SetPunchProgress(1);
		Press("powerpunchButon");
		Engine.Run(2);
		var at = zombies.Select(z => z.transform.localPosition).ToArray();

		Engine.Run(120);

		Assert.Equal(0f, game.specialPowers.punchReady);
		Assert.Equal(at, zombies.Select(z => z.transform.localPosition).ToArray());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void APauseStopsTheTimeTheTownAndTheZombiesUntilResumed()
	{
		RunUntil(() => Zombies.Length > 0);
		Press("ButtonPause");
		var zombies = Zombies;
		var at = zombies.Select(z => z.transform.position).ToArray();
		var (town, time) = (game.town.town.localPosition, game.GetRunTimer().GetTime());

		Engine.Run(120);
		Assert.Equal((town, time), (game.town.town.localPosition, game.GetRunTimer().GetTime()));
		Assert.Equal(at, zombies.Select(z => z.transform.position).ToArray());

		Press("ButtonContinue");
		RunUntil(() => game.IsPlaying());
		Engine.Run(30);
		Assert.True(game.GetRunTimer().GetTime() > time);
		Assert.NotEqual(town, game.town.town.localPosition);
	}

	[Fact]
	public void QuittingARunPaysItsCoinsAndGoesBackToTheMenuHome()
	{
		int coins = PlayerInfo.Coins;
		game.coinsThisRun = 25;
		Press("ButtonPause");
		Press("ButtonQuit");
		RunUntil(() => SceneManager.GetActiveScene().name == "Menu");

		Assert.Equal(coins + 25, PlayerInfo.Coins);
		Assert.Equal(MenuPane.Home, DWMenuController.backFromGameTo);
	}
}
