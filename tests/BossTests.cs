using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The boss arena of stage 4 (DWChapters: boss 0 after the finish gate), reached as the game does:
/// the stage's run through the Loader, its finish gate, the Loader again, then "Boss_Prefab".
/// </summary>
public class BossTests : TestBase
{
	GameController game;

	public BossTests()
	{
		// The tutorial is marked finished, so runs go straight into the stage.
		PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
		DWChapters.Load();
		DWChapters.selectedChapter = DWChapters.GetChapterById(4);
		PlayerInfo.bulletsNormal = 1000;
	}

	static bool Playing(string scene) => SceneManager.GetActiveScene().name == scene && GameController.instance && GameController.instance.IsPlaying();

	/// <summary>Runs the stage's street a second, then the robot reaches the finish gate the town builder lays at the stage's end.</summary>
	void ReachTheArena(float health = 100)
	{
		DWGameLoader.levelToLoad = "Game";
		Engine.OpenScene("Loader");
		RunUntil(() => Playing("Game"));
		Engine.Run(120);
		// Set after the street so the arena fight starts with this health; the death test relies
		// on 1 still being there.
		GameController.instance.health.currentHealth = health;
		game = EnterTheArena();
	}

	/// <summary>
	/// Reads a private field by name, so renaming it breaks these tests only at run time.
	/// </summary>
	static T Field<T>(string name) => (T)typeof(PlayerControl).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PlayerControl.instance);

	[Fact]
	public void AWonBossStageOpensTheArenaWhereKillingTheBossWinsTheStage()
	{
		ReachTheArena();
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.True(game.DistanceTravelled > 0);
		Assert.False(Field<UnityEngine.UI.Button>("flyButton").gameObject.activeSelf);
		var boss = Assert.Single(UnityEngine.Object.FindObjectsOfType<BossMutantAi>());
		var bosses = (System.Collections.Generic.List<GameObject>)typeof(MutantSpawner).GetField("bossList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityEngine.Object.FindObjectOfType<MutantSpawner>());
		// The boss present has to be the one the stage's bossId picks from the spawner's list.
		Assert.Same(bosses[DWChapters.selectedChapter.bossChapter.bossId], boss.gameObject);
		int coins = PlayerInfo.Coins;

		// Only a press, never a release, so the weapon keeps firing through the fight.
		Field<ButtonPress>("primaryWepon").OnPointerDown(new PointerEventData(null));
		RunUntil(() => boss.isDead, 60 * 60);
		Assert.True(game.health.currentArmor < 100 || game.health.currentHealth < 100);
		// The kill alone doesn't record the win; it is recorded when the run ends.
		Assert.False(DWChapters.GetChapterById(4).safeZoneReached());

		RunUntil(() => !game.IsPlaying(), 6 * 60);
		Assert.True(DWChapters.GetChapterById(4).safeZoneReached());
		Assert.Equal("WELL DONE", game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>().textTitle.text);
		Assert.True(PlayerInfo.Coins > coins);
		Assert.True(game.zombiesKilledThisRun > 0);
	}

	[Fact]
	public void TheStreetsCoinsReachTheArenaMultipliedOnceByMulticoins()
	{
		PlayerInfo.multicoinsAmount = 1;
		DWEquipmentManager.EquipFirstSupport(SupportType.Multicoins);
		DWGameLoader.levelToLoad = "Game";
		Engine.OpenScene("Loader");
		RunUntil(() => Playing("Game"));
		GameController.instance.coinsThisRun = 25;
		game = EnterTheArena();
		// 25 street coins doubled once by multicoins give 50; entering the arena must not double
		// them again.
		Assert.Equal(50, game.GetMultipliedCoinsThisRun());
	}

	[Fact]
	public void AHitArenaMutantStandsForItsHitThenWalksOn()
	{
		ReachTheArena();
		RunUntil(() => ZombieSpawner.ZombiList.OfType<MutantAi>().Any(), 10 * 60);
		var mutant = ZombieSpawner.ZombiList.OfType<MutantAi>().First();
		mutant.Damage(1, 0);
		var at = mutant.transform.position;
		Engine.Run(10);
		// A hit mutant stays in place while takeHit lasts.
		Assert.Equal(at, mutant.transform.position);

		RunUntil(() => !mutant.ZombiMove.takeHit, 60);
		Engine.Run(10);
		Assert.NotEqual(at, mutant.transform.position);
		at = mutant.transform.position;
		Engine.Step();
		// After that it moves speed × deltaTime each frame, checked to 3 decimal places.
		Assert.Equal(mutant.ZombiMove.speed * Time.deltaTime, Vector3.Distance(at, mutant.transform.position), 3);
	}

	[Fact]
	public void ABroodChildHitOrStunnedAgainWhileItDiesGoesBackToThePoolOnTime()
	{
		ReachTheArena();
		var boss = UnityEngine.Object.FindObjectOfType<BossMutantAi>();
		var born = typeof(BossMutantAi).GetField("born", BindingFlags.Instance | BindingFlags.NonPublic);
		// Forces the boss to spawn brood children, then clears it so no more come after the first.
		born.SetValue(boss, true);
		RunUntil(() => boss.zombiChild.Any(), 10 * 60);
		var child = boss.zombiChild[0];
		born.SetValue(boss, false);

		// A second hit and a stun during the death must not delay the return to the pool, so the
		// child is inactive 50 frames after the first kill.
		child.Damage(100, 0);
		Engine.Run(30);
		child.Damage(100, 0);
		child.Stun(1);
		Engine.Run(20);
		Assert.False(child.gameObject.activeSelf);
	}

	[Fact]
	public void ARobotKilledInTheArenaLosesTheStageAndARetryReplaysItFromTheStreet()
	{
		ReachTheArena(health: 1);
		Assert.Equal(1, game.health.currentHealth);
		int energy = DWEnergyManager.energy;

		RunUntil(() => !game.IsPlaying(), 60 * 60);
		Assert.False(game.health.IsAlive());
		Assert.False(DWChapters.GetChapterById(4).safeZoneReached());
		Assert.Equal("GAME OVER", game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>().textTitle.text);

		GSUIController.instance.RetryGame();
		RunUntil(() => Playing("Game"));
		// A retry spends one energy.
		Assert.Equal(energy - 1, DWEnergyManager.energy);
	}
}
