using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// A survival run in the Game scene as the start builds it, reached through the Loader as the menu
/// does, with the tutorial already done.
/// </summary>
public class RunTests : TestBase
{
	GameController game;
	Town town;

	/// <summary>
	/// The run itself is started by each test, so it can set prefs or equipment beforehand.
	/// </summary>
	public RunTests()
	{
		PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
		Global.Init();
		DWChapters.Load();
		DWChapters.selectedChapter = null;
	}

	void StartRun()
	{
		game = StartGame();
		town = game.town;
		// No powerup turns up on the road by chance; a test puts one there itself.
		game.townBuilder.roadItemSpawner.powerupSpawnChance = 0;
	}

	/// <summary>
	/// Reads a non-public instance field. A wrong name gives a null from GetField and so an
	/// exception; a wrong T gives an invalid cast.
	/// </summary>
	static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

	/// <summary>
	/// A pointer event with no event system, carrying only a screen position.
	/// </summary>
	static PointerEventData Pointer(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };

	static ButtonPress FireButton => GameObject.Find("FirePrimary").GetComponent<ButtonPress>();

	static ZombieAI[] Zombies => ZombieSpawner.ZombiList.OfType<ZombieAI>().Where(z => !z.isDead).ToArray();

	Vector3 Robot => PlayerControl.instance.player.position;

	[Fact]
	public void ARunBuildsItsFirstStreetAndMovesTheTownUnderTheRobot()
	{
		StartRun();
		var pieces = town.roadsAnchor.GetComponentsInChildren<RoadSegment>();
		// The first street is one straight piece followed by a junction placed at that piece's
		// next anchor.
		Assert.Equal(2, pieces.Length);
		Assert.IsType<TurnRoadSegment>(pieces[1]);
		Assert.Equal(pieces[0].GetNextSegmentAnchor().position, pieces[1].transform.position);
		var robot = Robot;
		// A strafe of 1 moves the town back by its move vector (here the run's forward, along z).
		RunUntil(() => town.enabled);
		var at = town.town.localPosition;
		Engine.Step();
		var step = town.town.localPosition - at;
		Assert.True(town.StrafeBy(1));
		at = town.town.localPosition;
		Engine.Step();
		Assert.True(town.town.localPosition.z - at.z > step.z + 0.1f);

		Engine.Run(120);

		// Over 120 steps the town moves back along z while the robot stays where it was.
		Assert.True(town.town.localPosition.z < -8);
		Assert.Equal(robot, Robot);
		Assert.True(game.DistanceTravelled > 0);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void ATurnAtAJunctionBuildsTheNextStreetFromTheExitTaken()
	{
		StartRun();
		var junction = town.roadsAnchor.GetComponentInChildren<TurnRoadSegment>();
		// A press left of centre asks for the left exit.
		UnityEngine.Object.FindObjectOfType<GSJoystick>().OnPointerDown(Pointer(-36, 0));

		RunUntil(() => town.currentAngle == 90);
		// The junction's entry ends one wait for a turn; the next waits for the next junction.
		Assert.False(town.WaitForTurn().MoveNext());
		Assert.True(town.WaitForTurn().MoveNext());

		// The new street's pieces are the ones turned away from the run's first direction; the old
		// junction is left out.
		var street = town.roadsAnchor.GetComponentsInChildren<RoadSegment>().Where(s => s != junction && s.transform.eulerAngles.y > 1).ToArray();
		// This holds only while a second call to GetRandomStreetLength returns the same length;
		// the extra piece is the junction that closes the street.
		Assert.Equal(GameParams.GetRandomStreetLength() + 1, street.Length);
		Assert.Contains(street, s => (s.transform.position - junction.GetNextSegmentAnchor(Direction.Left).position).magnitude < 0.01f);
		Assert.IsType<TurnRoadSegment>(street.Last());
	}

	[Fact]
	public void AJunctionBackFromThePoolOffersEverySideAgain()
	{
		StartRun();
		// Takes a junction from the pool, as the road builder does.
		var junction = RoadContener.INSTANCE.TurnRoadSegments.Push();
		var left = junction.GetComponentsInChildren<ChoseStreat>().First(c => c.name == "LEFT");
		// A block after the turn, as a scene may hold, is hidden when the robot enters the junction.
		var block = new GameObject("Block");
		// Sets the private block on the FRONT chooser.
		typeof(ChoseStreat).GetField("blockAfterTurn", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(junction.GetComponentsInChildren<ChoseStreat>().First(c => c.name == "FRONT"), block);
		// Places the junction so that the robot stands on its LEFT chooser.
		junction.transform.position = Robot - left.transform.localPosition;
		Engine.Run(2);
		Assert.Equal(ChoseStreat.ChoseSide.LEFT, junction.Side);
		// Choosing a side deactivates the other two choosers.
		Assert.Single(junction.GetComponentsInChildren<ChoseStreat>());

		RoadContener.INSTANCE.Return(junction);
		// The step lets the return take effect before the junction is taken from the pool again.
		Engine.Step();
		Assert.Same(junction, RoadContener.INSTANCE.TurnRoadSegments.Push());
		// The junction comes back from the pool with all three choosers active.
		Assert.Equal(3, junction.GetComponentsInChildren<ChoseStreat>().Length);
		// Entered again, it hides the block again (shown since at the turn's threshold).
		block.SetActive(true);
		junction.transform.position = Robot - left.transform.localPosition;
		Engine.Run(2);
		Assert.False(block.activeSelf);
	}

	[Fact]
	public void TheOldTutorialsStreetEndsInItsRightCornerAndADeathThereBacksTheTownOff()
	{
		// The old tutorial's start clears the prefs, and arms the robot with the Bull.
		TutorialManager.StartTutorialRun();
		// Reads the cleared prefs back. The tutorial step is set to END again because the clear
		// wiped it.
		PlayerInfo.Load();
		PlayerInfo.UpgradeWeapon(WeaponType.Bull, 1, false);
		PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
		StartRun();
		Assert.Equal(RoadSegment.Type.CornerRight, town.roadsAnchor.GetComponentsInChildren<TurnRoadSegment>().Single().type);
		Engine.Run(30);
		float z = town.town.localPosition.z;

		game.FinalizeGameOver();
		// A death backs the town off by more than 60 along z.
		Assert.True(town.town.localPosition.z > z + 60);
	}

	[Fact]
	public void AWaveSpawnsZombiesThatWalkToTheRobotAndHurtHim()
	{
		StartRun();
		RunUntil(() => Zombies.Length > 0);
		var zombie = Zombies[0];
		float start = Vector3.Distance(zombie.transform.position, Robot);

		// A hit takes armor first, so the first damage shows as armor below its maximum.
		RunUntil(() => game.health.currentArmor < game.health.maximumArmor);

		Assert.True(Vector3.Distance(zombie.transform.position, Robot) < start);
		// At least one zombie is within its attack radius of the robot's edge.
		Assert.Contains(Zombies, z => Vector3.Distance(z.transform.position, Robot) <= z.mutantMovement.attackRadius + PlayerControl.instance.radius);
	}

	[Fact]
	public void AShotWithAmmoDamagesAndKillsTheTargetedZombiePaysItsCoinsAndCountsACombo()
	{
		StartRun();
		RunUntil(() => Zombies.Length > 1);
		var first = Zombies.OrderBy(z => Vector3.Distance(z.transform.position, Robot)).First();
		// The x scale of this parent is the bar's fill, from 0 to 1.
		var hp = first.GetComponentInChildren<HPBar>(true).hpBarNormalizedParent;
		int bullets = PlayerInfo.bulletsNormal;

		// The fire button stays held, because it is never released in this test.
		FireButton.OnPointerDown(Pointer(0, 0));
		Engine.Run(2);

		Assert.True(PlayerInfo.bulletsNormal < bullets);
		// After two steps the zombie is hurt but still alive.
		Assert.InRange(hp.localScale.x, 0.01f, 0.99f);
		RunUntil(() => game.zombiesKilledThisRun == 2);
		Assert.True(first.isDead);
		// Both kills are taken to pay the first zombie's reward.
		Assert.Equal(2 * first.GetReward().amount, game.coinsThisRun);
		Assert.Equal(2, Field<int>(UnityEngine.Object.FindObjectOfType<ComboManager>(), "comboAmount"));
	}

	[Fact]
	public void TheSpawnerTargetsTheZombieInFrontAndAShotClaimsItOnce()
	{
		StartRun();
		RunUntil(() => Zombies.Length > 0);
		var zombie = Assert.Single(Zombies);
		var spawner = ZombieSpawner.instance;

		Assert.Same(zombie, spawner.GetTargetedZombie(Vector3.forward));
		// Passing false claims the zombie; calling the same way again finds none. The default call
		// leaves it unclaimed.
		Assert.Same(zombie, spawner.GetTargetedZombie(Vector3.forward, false));
		Assert.Null(spawner.GetTargetedZombie(Vector3.forward, false));
	}

	[Fact]
	public void AnOverheatedWeaponStopsFiringUntilItCools()
	{
		StartRun();
		FireButton.OnPointerDown(Pointer(0, 0));
		// Firing without a pause overheats the weapon and locks it.
		RunUntil(() => !game.weapon.primaryCanShoot);
		int bullets = PlayerInfo.bulletsNormal;

		Engine.Run(30);
		// A locked weapon spends no bullets.
		Assert.Equal(bullets, PlayerInfo.bulletsNormal);

		RunUntil(() => game.weapon.primaryCanShoot);
		Engine.Run(2);
		Assert.True(PlayerInfo.bulletsNormal < bullets);

		// No-overheat turned on while the weapon is locked unlocks it at once.
		RunUntil(() => !game.weapon.primaryCanShoot);
		bullets = PlayerInfo.bulletsNormal;
		game.weapon.ActivateNoOverheat();
		RunUntil(() => PlayerInfo.bulletsNormal < bullets, 30);
	}

	[Fact]
	public void ARetryStartsANewRunWithoutTheLastRunsCrystalsAndUsesOneFastReload()
	{
		PlayerInfo.fastReloadAmount = 3;
		DWEquipmentManager.EquipFirstSupport(SupportType.FastReload);
		StartRun();
		// Starting a run with Fast Reload equipped uses one, so 3 becomes 2; the retry uses
		// another.
		Assert.Equal(2, PlayerInfo.fastReloadAmount);
		game.Award(new GSReward(GSRewardType.Crystals, 5));

		game.ui.RetryAction();
		RunUntil(() => game.IsPlaying());
		// Crystals awarded in the previous run are not carried into the new one.
		Assert.Equal((1, 0), (PlayerInfo.fastReloadAmount, game.SpecialCoinsCollected));
	}

	[Fact]
	public void TheHudShowsHealthAndHeatAndItsAmmoButtonBuysAPackWithTheRunsCoins()
	{
		StartRun();
		var ammo = GameObject.Find("AmmoRegular").transform.Find("ButtonAdd").GetComponent<UnityEngine.UI.Button>();
		// One basic pack costs its price, so price + 1 coins buys one pack and leaves 1; the
		// second press cannot pay and changes nothing.
		var bought = (PlayerInfo.bulletsNormal + DWShopInfo.bulletAmountInPack[BulletType.Basic], 1);
		game.coinsThisRun = DWShopInfo.bulletPriceNormal[BulletType.Basic] + 1;
		ammo.Press();
		Assert.Equal(bought, (PlayerInfo.bulletsNormal, game.coinsThisRun));
		ammo.Press();
		Assert.Equal(bought, (PlayerInfo.bulletsNormal, game.coinsThisRun));
		// A new profile's second support slot is locked: its button is hidden.
		Assert.Null(GameObject.Find("secondarySupport"));

		// Damage 30 above the armor reaches the health.
		game.DamagePlayer(game.health.maximumArmor + 30);
		FireButton.OnPointerDown(Pointer(0, 0));
		Engine.Run(10);
		Assert.True(game.health.currentHealth < game.health.maximumHealth);
		// Health is shown rounded up.
		Assert.Equal(Mathf.CeilToInt(game.health.currentHealth).ToString(), UnityEngine.Object.FindObjectOfType<GSHealthUI>().healthValue.text);
		Assert.True(UnityEngine.Object.FindObjectOfType<GSWeaponHeatUI>().primaryHeatRight.fillAmount > 0);
	}

	[Fact]
	public void APowerupPickedUpMultipliesTheCoinsForItsDuration()
	{
		StartRun();
		RunUntil(() => Zombies.Length > 0);
		var items = game.townBuilder.roadItemSpawner;
		// The pool is indexed like the prefab list.
		int wealth = Array.FindIndex(items.powerupPrefabs, p => p.powerupType == PowerupType.Wealth);
		var powerup = items.powerupPool.GetItem<Powerup>(wealth);
		// Parented to the town's spawnables, so it moves with the town into the robot, one unit
		// ahead.
		powerup.transform.parent = town.spawnablesAnchor;
		powerup.transform.position = Robot + new Vector3(0, 0, 1);

		Engine.Run(2);
		// Wealth doubles the coins and the picked powerup is hidden.
		Assert.Equal(2, game.powerupManager.coinsMultiplier);
		Assert.False(powerup.gameObject.activeSelf);
		float picked = Time.time;
		FireButton.OnPointerDown(Pointer(0, 0));
		RunUntil(() => game.zombiesKilledThisRun == 1);
		Assert.Equal(2 * ZombieSpawner.ZombiList.OfType<ZombieAI>().First(z => z.isDead).GetReward().amount, game.coinsThisRun);

		RunUntil(() => game.powerupManager.coinsMultiplier == 1);
		// Wealth lasts about five seconds.
		Assert.InRange(Time.time - picked, 4.9f, 5.1f);
	}

	[Fact]
	public void AGrenadeUsesOneGrenadeAndDamagesTheZombiesNearIt()
	{
		DWEquipmentManager.EquipFirstSupport(SupportType.Grenade);
		// One grenade is used, so 2 becomes 1.
		PlayerInfo.grenadeAmount = 2;
		StartRun();
		RunUntil(() => Zombies.Length > 1);
		var near = Zombies;

		GameObject.Find("primarySuport").GetComponent<UnityEngine.UI.Button>().Press();
		Engine.Run(60);

		Assert.Equal(1, PlayerInfo.grenadeAmount);
		// Every zombie alive at the throw is dead within 60 steps.
		Assert.All(near, z => Assert.True(z.isDead));
		Assert.True(game.zombiesKilledThisRun >= near.Length);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void RunningIntoAShownObstacleEndsTheRunWithTheRunFinishedPopup()
	{
		StartRun();
		// The first street holds a shown fireplace obstacle.
		Assert.True(town.roadsAnchor.GetComponentInChildren<Fireplace>());
		// A press right of centre steers the robot into the obstacle.
		UnityEngine.Object.FindObjectOfType<GSJoystick>().OnPointerDown(Pointer(36, 0));

		RunUntil(() => !game.IsPlaying(), 120);

		// An obstacle ends the run without killing the robot.
		Assert.True(game.IsPlayerAlive());
		Assert.True(game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).gameObject.activeSelf);
	}

	[Fact]
	public void AStagesObstacleShowsByItsChanceEachTimeARoadPieceIsTakenAgain()
	{
		StartRun();
		// Chapter 1's obstacle chance is decided each time a piece is taken from the pool.
		var stage = DWChapters.selectedChapter = DWChapters.GetChapterById(1);
		var pieces = RoadContener.INSTANCE.RoadSegments;
		stage.obstacleChance = 0;
		var piece = pieces.Push();
		Assert.False(piece.GetComponentInChildren<Fireplace>(true).gameObject.activeInHierarchy);
		RoadContener.INSTANCE.Return(piece);

		stage.obstacleChance = 1;
		Assert.Same(piece, pieces.Push());
		Assert.True(piece.GetComponentInChildren<Fireplace>(true).gameObject.activeInHierarchy);
		// Reloads the chapters so the changed chance does not carry into other tests.
		DWChapters.Load();
	}

	[Fact]
	public void ThePlayerDiesAndTheRunEndsWithTheGameOverPopup()
	{
		var leaderboard = new ScoreRecorder();
		// Captures the score the run reports.
		Social.Active = leaderboard;
		StartRun();
		FireButton.OnPointerDown(Pointer(0, 0));
		RunUntil(() => game.zombiesKilledThisRun > 0);
		// Releasing the fire lets the zombies kill the robot, within at most 3600 steps.
		FireButton.OnPointerUp(Pointer(0, 0));

		RunUntil(() => !game.IsPlaying(), 60 * 60);

		Assert.False(game.health.IsAlive());
		var popup = game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>();
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("GAME OVER", popup.textTitle.text);
		Assert.Contains("DISTANCE " + game.DistanceTravelled, popup.textContents.text);
		// Points are 2 × distance + multiplied coins × player level.
		Assert.Contains("POINTS " + (2 * game.DistanceTravelled + game.GetMultipliedCoinsThisRun() * PlayerInfo.Level), popup.textContents.text);
		// The run's kills reach the kills total and its achievement, and are posted as the survival score.
		Assert.Equal(game.zombiesKilledThisRun, Stats.OverallZombiesKilled);
		Assert.Equal(game.zombiesKilledThisRun, Achievements.GetProgressAmount(Achievements.Type.KillsTotal, 0));
		Assert.Equal(game.zombiesKilledThisRun, leaderboard.score);
		var stopped = town.town.localPosition;
		Engine.Run(60);
		// After the game over the town stays still.
		Assert.Equal(stopped, town.town.localPosition);
		Assert.Empty(Engine.Exceptions);
	}

	/// <summary>
	/// Keeps the last reported score; -1 until a score is reported.
	/// </summary>
	class ScoreRecorder : UnityEngine.SocialPlatforms.ISocialPlatform
	{
		public long score = -1;
		public void ReportScore(long score, string board, Action<bool> callback) => this.score = score;
	}
}
