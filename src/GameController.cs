/*
 * Runs one play session in a runner or arena scene. Awake subscribes to static road, enemy and
 * achievement events, fills the support slots and picks chapter or survival mode. Start builds the
 * first street. StartGame waits for canStart and then calls Run, which starts the town, timers and
 * combat subsystems. Turn events steer the town and zombie events award coins and XP. A hit or
 * timeout calls GameOver, which books the run once and shows a popup; FinalizeGameOver then
 * continues or plays the death sequence. Scenes matching the boss build index skip all town work,
 * and statics carry progress into them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameController : MonoBehaviour, IHardwareBackable {

	/// <summary>
	/// Raised at the start of every FinishRun call; the null check lets a run end with no
	/// subscribers.
	/// </summary>
	public event System.Action gameEndEvent;

	#region Static stuff

	/// <summary>
	/// Seconds of shield after Continue. StopInvulnerable waits this long in scaled time and then
	/// clears recentlyContinued, which ends IsInvulnerable's continue case.
	/// </summary>
	private const float CONFIG_CONTINUE_SHIELD_TIME = 5f;

	/// <summary>
	/// UnCacheProgress copies these into health and special powers when a boss run starts. This
	/// class only reads them, so they must be set before the boss scene calls Run.
	/// </summary>
	public static float Cache_currentArmor;
	public static float Cache_currentHealth = 0;
	public static float Cache_Fury = 0;
	public static float Cache_Punch = 0;

	[SerializeField]
	private GameObject joystick;
	public Camera mainCamera;

	/// <summary>
	/// StartGameC polls this flag every frame and only calls Run once it turns true.
	/// </summary>
	[System.NonSerialized]
	public bool canStart = false;
	
	/// <summary>
	/// Awake sets -1 in survival mode and the chapter's limit otherwise. Run replaces it with
	/// TryModeInfo.timeLimit in try mode.
	/// </summary>
	public float timelimit = 90;

	/// <summary>
	/// Only coin rewards are accepted. The amount is scaled by the powerup coin multiplier and
	/// truncated, e.g. 15 * 1.5 = 22.5 adds 22.
	/// </summary>
	public void AwardMultiplied(DWReward what)
	{
		if (what.rewardType != RewardType.Coins)	//original code doesn't take into account taht secondary currency exists
			throw new System.NotImplementedException("The one and only situation for using DWRewards is rewarding player with coins for killed zombies. If you've came here from any other reason then report this error.");

		coinsThisRun += ((int)(what.amount * powerupManager.coinsMultiplier));
	}

	/// <summary>
	/// Adds amounts without any multiplier. Coins and crystals go to this run's totals; every other
	/// type is stored at once, in try-mode storage or player storage.
	/// </summary>
	public void Award(GSReward reward)
	{
		switch (reward.rewardType)
		{
			case GSRewardType.Coins:
				coinsThisRun += reward.amountOrId;
			break;
			case GSRewardType.Crystals:
				SpecialCoinsCollected += reward.amountOrId;
			break;
			default:
				if (TryModeInfo.tryModeActive)
					TryModeInfo.Award(reward);
				else 
					PlayerInfo.Award(reward);
			break;
		}
	}

	/// <summary>
	/// Crystals are scaled by both the powerup and clothing multipliers before truncation, e.g. 10
	/// * 2 * 1.5 = 30. Types other than coins and crystals behave exactly as in Award.
	/// </summary>
	public void AwardMultiplied(GSReward reward)
	{
		switch (reward.rewardType)
		{
			case GSRewardType.Coins:
			coinsThisRun += ((int)(reward.amountOrId * powerupManager.coinsMultiplier));
			break;
			case GSRewardType.Crystals:
			SpecialCoinsCollected += ((int)(reward.amountOrId * powerupManager.crystalsMultiplier * clothing.stats.crystalsMultiplier));
			break;
			default:
			if (TryModeInfo.tryModeActive)
				TryModeInfo.Award(reward);
			else 
				PlayerInfo.Award(reward);
			break;
		}
	}
	#endregion
	

		
	/// <summary>
	/// Holds the total in encoded form: set stores 0x26 XOR (value - 95) and get reverses it.
	/// Setting 10 stores -115, and reading -115 gives 10 again. The default -121 reads back as 0.
	/// Always go through coinsThisRun, never the raw field.
	/// </summary>
	int coinsCollected = -121;
	public int coinsThisRun {
		get {
			return (coinsCollected ^ 0x26) + 95;
		}
		set {
			coinsCollected = (0x26 ^ (value - 95));
		}
	}

	/// <summary>
	/// Applies the support coin multiplier when read and truncates, while coinsThisRun keeps the
	/// raw total. For example, 37 raw coins with a multiplier of 2 give 74. The UI, achievements,
	/// payout and RunData all use this scaled value.
	/// </summary>
	public int GetMultipliedCoinsThisRun()
	{
		float mCoins = coinsThisRun;
		mCoins *= DWSupportManager.coinsMultiplier;
		return (int)mCoins;
	}

	/// <summary>
	/// Encoded with XOR 0x1337 in both directions. The default 4919 equals 0x1337, so it reads as
	/// 0.
	/// </summary>
	int specialCoinsCollected = 4919;
	public int SpecialCoinsCollected {
		get {
			return specialCoinsCollected ^ 0x1337;
		}
		set {
			specialCoinsCollected = (value ^ 0x1337);
		}
	}

	/// <summary>
	/// Has no multiplier: the float round trip returns the same value as SpecialCoinsCollected.
	/// </summary>
	public int GetMultipliedSpecialCoinsCollected()
	{
		float mSkull = SpecialCoinsCollected;
		return (int)mSkull;
	}

	

	#region Worda

	public Transform bruceTransform;
	public TownBuilder townBuilder;
	public Town town;
	public Cap cap;
	public GSWeapon weapon;
	public GSSpecialPowers specialPowers;
	public GSHealth health;
	public GSClothing clothing;
	public GSPowerupManager powerupManager;
	public GSRobotModelController robotModelController;
	public ZombieSpawner zombieSpawner;
	public GSPopupsManager popupsManager;
	
	/// <summary>
	/// These statics outlive scene loads. CacheProgress fills them and UnCacheProgress copies all
	/// but RunPoints back into the run.
	/// </summary>
	public static int RunCoins; 
	public static int RunSpecialCoins; 
	public static int RunDistance;  
	public static int RunPoints;  
	public static int RunKills;  
	/// <summary>
	/// Floored run-timer value saved by CacheProgress. In the boss scene, CreateRunData and
	/// AccountRunData use it in place of the boss run's own timer.
	/// </summary>
	public static long TimeCache; 
	
	/// <summary>
	/// Stored as 89 XOR (value + 61). Setting 100 stores 248, and reading 248 gives 100. The raw
	/// default 0 reads as 28, so Awake and Reset assign 0 through the property before a run.
	/// </summary>
	public int DistanceTravelled
	{
		get {
			return (distanceTravelled ^ 89) - 61;
		}
		set {
			distanceTravelled = (89 ^ (value + 61));
		}
	}
	
	/// <summary>
	/// Encoded as 45 XOR (value + 13). The raw default 1 reads as 31, so Awake and Reset assign 1
	/// through the property. Continue doubles it.
	/// </summary>
	int nextContinueCost = 1;
	int NextContinueCost {
		get {
			return (nextContinueCost ^ 45) - 13;
		}
		set {
			nextContinueCost = (45 ^ (value + 13));
		}
	}
	
	/// <summary>
	/// Turn state. TurnSegmentEntered sets currentTurn and takes a snapshot of its exits into the
	/// can flags. StartTurning sets willTurn and turnDir, and TurnThresholdReached consumes them
	/// and clears the flags.
	/// </summary>
	private TurnRoadSegment currentTurn;
	private bool canTurnLeft;
	private bool canTurnRight;
	private bool canGoStraight;
	private bool willTurn;
	private Direction turnDir;
	private int distanceTravelled;
	/// <summary>
	/// Holds the fraction of scaled distance not yet added to DistanceTravelled.
	/// </summary>
	private float distanceRemainder;
	private StreetCompletionTimer streetTimer;
	private RunTimer runTimer;

	#endregion
	
	private bool isPaused;
	private bool canBePaused;
	private bool canExit = false;
	/// <summary>
	/// When true, Continue builds the next street from currentTurn. Reset and Continue clear it.
	/// </summary>
	private bool lostAtTurn = false;
	private bool recordBeaten = false;

	private RunData currentRunData;


	private AudioControl audioControl;
	
	public UIControl ui;
	
	/// <summary>
	/// godMode is one of the inputs to IsInvulnerable.
	/// </summary>
	private const bool godMode = false;
	public const bool autoTurn = true;
		
	[Tooltip("in order: [Grenade, Multicoins, FastReload, Defibrilator, Molotov]")]
	public DWSupport[] availableSupports;
	private bool _survivalMode = false;
	private bool isDead = false;
	
	[Tooltip("WARNING: leave first element as 0, since index 0 is for idle animation")]
	public float[] runningSpeeds;

	private bool running = false;
	/// <summary>
	/// Last requested tier, stored without the clamp. SetSpeed(-1) reuses it.
	/// </summary>
	private int _currentSpeedTier = 0;

	public int zombiesKilledThisRun = 0;
	/// <summary>
	/// True from Continue until StopInvulnerable finishes, which keeps IsInvulnerable true in
	/// between.
	/// </summary>
	private bool recentlyContinued;
	private bool timeOver = false;
	/// <summary>
	/// Stops AccountRunData from adding stats and currency twice in one run. Run and Reset clear
	/// it.
	/// </summary>
	private bool runDataAdded = false;
	
	public Animation gateClosingAnimation;
	public GameObject readyGO;
	public GameObject goGO;

	/// <summary>
	/// PauseGame records whether the weapon was running. During a tutorial, UnpauseGame restores
	/// that state instead of turning the weapon on unconditionally.
	/// </summary>
	private bool tutorialWeaponEnabledCache;
	private bool tutorialMovementEnabledCache;
	
	#region State
	/// <summary>
	/// Ready after Reset or SetReady, CountingDown inside UnpauseC, Playing during a run, and
	/// Finished after a win or game over. The speed limit, CanBePaused and HardwareBackAction all
	/// branch on this value.
	/// </summary>
	private enum State {
		Ready,
		CountingDown,
		Playing,
		Finished
	}
	private State currentState;
	#endregion

	#region Instance
	public static GameController instance;
	#endregion
	
	/// <summary>
	/// CacheProgress sets this. In the boss scene, AccountRunData uses it in place of freshly built
	/// run data.
	/// </summary>
	public static RunData CachedRunData;

	public bool survivalMode {
		get {
			return _survivalMode;
		}
	}

	public RunTimer GetRunTimer()
	{
		return runTimer;
	}

	/// <summary>
	/// Order matters here. Events are registered first and supports are resolved before Global.Init
	/// and instance. Mode depends only on whether a chapter is selected. The boss scene skips town
	/// setup. The counters are reset through their encoded properties. Chapter length and time
	/// limit apply only to non-boss chapter runs.
	/// </summary>
	private void Awake()
	{
		RegisterForEvents();
		
		// we don't have audiolistener on the menu scene, so add one
		if (AudioControl.instance == null)
		{
			// Parenting the listener to the robot model makes it follow the player.
			var go = new GameObject("temp audio listener", typeof(AudioListener));
			go.transform.parent = robotModelController.gameObject.transform;
		}

		// Turns each equipped slot type into a prefab from availableSupports. None empties the
		// slot, and an unknown type throws, which aborts Awake.
		switch (DWEquipmentManager.firstSupportSlot)
		{
		case SupportType.Grenade: PlayerInfo.support1 = availableSupports[0]; break;
		case SupportType.Multicoins: PlayerInfo.support1 = availableSupports[1]; break;
		case SupportType.FastReload: PlayerInfo.support1 = availableSupports[2]; break;
		case SupportType.Defibrilator: PlayerInfo.support1 = availableSupports[3]; break;
		case SupportType.Molotov: PlayerInfo.support1 = availableSupports[4]; break;
		case SupportType.None: PlayerInfo.support1 = null; break;
		default: throw new System.Exception("Unsupported support type");
		}
		
		switch (DWEquipmentManager.secondSupportSlot)
		{
		case SupportType.Grenade: PlayerInfo.support2 = availableSupports[0]; break;
		case SupportType.Multicoins: PlayerInfo.support2 = availableSupports[1]; break;
		case SupportType.FastReload: PlayerInfo.support2 = availableSupports[2]; break;
		case SupportType.Defibrilator: PlayerInfo.support2 = availableSupports[3]; break;
		case SupportType.Molotov: PlayerInfo.support2 = availableSupports[4]; break;
		case SupportType.None: PlayerInfo.support2 = null; break;
		default: throw new System.Exception("Unsupported support type");
		}

		Global.Init();
		instance = this;
		
		if (DWChapters.selectedChapter == null)
		{
			// Fallback if for some reason the chapter selection doesn't work
			townBuilder.limitedLengthMode = false;
			_survivalMode = true;
			ZombieSpawner.survivalMode = true;
		}
		else
		{
			townBuilder.limitedLengthMode = true;
			_survivalMode = false;
			ZombieSpawner.survivalMode = false;
		}

		// -1 means there is no time limit in survival.
		if (_survivalMode)
		{
			timelimit = -1;
		}

		Scene scene = SceneManager.GetActiveScene();
		// The boss scene is found by comparing build indices. Several methods below repeat this
		// check each time.
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene

		if (!bossScene)
		{
			townBuilder.Init(town);
			town.Init(this);
		}
		ui.Init(this);
		
		streetTimer = this.GetComponentInChildren<StreetCompletionTimer>();
		streetTimer.Init(this);
	
		runTimer = this.GetComponentInChildren<RunTimer>();
		runTimer.Init(this);
		
		// Restores normal time. EndingAnimation raises Time.timeScale up to 3.5.
		Time.timeScale = 1;
			
		DistanceTravelled = 0;
		coinsThisRun = 0;
		NextContinueCost = 1;

		if (!bossScene && !_survivalMode)
		{
			// A chapter is always selected here, because _survivalMode is false only when
			// selectedChapter is non-null.
			townBuilder.totalSegments = DWChapters.selectedChapter.length;
			timelimit = DWChapters.selectedChapter.timelimit;
		}
		robotModelController.Setup();
	}

	/// <summary>
	/// Logs nothing in try mode or during the tutorial. It uses the "SURVIVAL" tag with no chapter,
	/// the chapter ID for a boss fight, and the chapter name otherwise.
	/// </summary>
	private void RunStartAnalytics(bool bossScene)
	{
		if (TryModeInfo.tryModeActive)
			return;

		if (GSTutorialController.instance.IsTutorialInProgress())
			return; //tutorial

		if (DWChapters.selectedChapter == null)
		{
			AnalyticsManager.LogAnalyticsActionBeginRun("SURVIVAL");
		}
		else
		{
			if (bossScene)
			{
				AnalyticsManager.LogAnalyticsActionBossFight(DWChapters.selectedChapter.ID);
			}
			else
			{
				AnalyticsManager.LogAnalyticsActionBeginRun(DWChapters.selectedChapter.chapterName);
			}
		}
	}

	/// <summary>
	/// Uses the same gating as RunStartAnalytics. The tag becomes "Boss_" plus the chapter ID for a
	/// boss fight, and the run time is truncated to whole units.
	/// </summary>
	private void RunEndAnalytics(bool bossScene, float runTime)
	{
		if (TryModeInfo.tryModeActive)
			return;
		
		if (GSTutorialController.instance.IsTutorialInProgress())
			return; //tutorial
		
		string tag;

		if (DWChapters.selectedChapter == null)
		{
			tag = "SURVIVAL";
		}
		else
		{
			if (bossScene)
			{
				tag = "Boss_" + DWChapters.selectedChapter.ID;
			}
			else
			{
				tag = DWChapters.selectedChapter.chapterName;
			}
		}
		AnalyticsManager.LogAnalyticsActionDeath(tag, (int) runTime);
	}
	
	private void OnDestroy()
	{
		UnregisterFromEvents();
	}
	

	/// <summary>
	/// Runs after every Awake, so the camera and AudioControl.instance are looked up here. Outside
	/// the boss scene the first street is built before StartGame can run.
	/// </summary>
	private void Start() {
		
		isDead = false;

		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene
		
		mainCamera = Camera.main;
		audioControl = AudioControl.instance;
		
		System.GC.Collect();
		
		if (!bossScene)
		{
			townBuilder.BuildFirstStreet();
		}
	}
	
	/// <summary>
	/// Hides fire controls during a tutorial run. It fetches audioControl again in case Start has
	/// not yet set it, then hands over to StartGameC.
	/// </summary>
	public void StartGame()
	{
		if (TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking)
		{
			ui.fireControlsCorner.SetActive(false);
		}
		
		if (audioControl == null) audioControl = AudioControl.instance;
		
		
		if (audioControl != null)
		{
			audioControl.Run();
		}
		StartCoroutine(StartGameC());
	}

	/// <summary>
	/// Waits until canStart is true, then one more frame, and only then calls Run.
	/// </summary>
	IEnumerator StartGameC()
	{
		while (canStart == false)
			yield return null;

		// Little hack to give time for first street built (minor)
		yield return null;
		Run ();
	}
	
	/// <summary>
	/// Clears per-run counters and reconfigures all subsystems through SetupGameParameters. The
	/// boss branch loads the cached progress and allows pausing at once. The street branch starts
	/// speed tier 1, the town and both timers. It counts rater and ad games only in normal play,
	/// and allows pausing only outside tutorial runs.
	/// </summary>
	void Run() {
		
		isDead = false;
		runDataAdded = false;
		
		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene
		
		// Set before SetSpeed so CurrentSpeedLimit already returns 2.
		currentState = State.Playing;
		zombiesKilledThisRun = 0;
		coinsThisRun = 0;
	
		SetupGameParameters();
		
		if (TryModeInfo.tryModeActive)
		{
			health.Invulnerability(35);
		}
	
		RunStartAnalytics(bossScene);
		
		if (bossScene)
		{
			// Replaces the zeroed counters above with the values cached before the scene change.
			// It runs after health.Setup, so the cached health and armor win.
			UnCacheProgress();
			canBePaused = true;
			
			ui.RunStarted();
			
			SetGameRunning (true);
			DWSupportManager.RunStarted();
			
			ComboManager.Reset();
		}
		else
		{
			// Tier 1 is not above 1, so the cap stays at vertical -1 and running stays false.
			SetSpeed(1);
			cap.Run (false);
			town.Run ();
			
			StraightRoadTrigger.Reset();
			
			if (!TryModeInfo.tryModeActive && TutorialManager.currentState != TutorialState.InProgress && TutorialManager.currentState != TutorialState.Retaking && TutorialManager.currentState != TutorialState.MenuWalkthrough)
			{
				DWRaterManager.OnRun();
				AdManager.gameCount++;
			}
			
			streetTimer.Restart();
			runTimer.Run();

			if (TryModeInfo.tryModeActive)
				timelimit = TryModeInfo.timeLimit;
			
			if (!_survivalMode && !TryModeInfo.tryModeActive)
				GameParams.laneWidth = 18.0f;
			
			DWLoot.ClearChestsCollected();
			
			ui.TogglePauseButton(true);
			
			StartCheckingForRecord();
			
			
			
			if (TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking)
			{
				TutorialManager.StartTutorialRun();
			}
			else
			{
				canBePaused = true;
			}
			
			
			ui.RunStarted();
			townBuilder.RunStarted();
			
			SetGameRunning (true);
			DWSupportManager.RunStarted();

			ComboManager.Reset();
			
		}
	}
	
	/// <summary>
	/// Returns at END and replays only the ShowJoystick step; every other step is left alone.
	/// </summary>
	public void CheckTutorialState()
	{
		if (GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.END)
			return;
		if (GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ShowJoystick)
		{
			GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ShowJoystick);
		}
	}
	
	private void PlayTutorialStep(GSTutorialController.TutorialStep step)
	{
		GSTutorialController.instance.PlayTutorial(step);
	}
	
	IEnumerator WaitForAnyKey()
	{
		while (!Input.GetMouseButtonDown(0))
			yield return null;
		
		
	}
	
	/// <summary>
	/// Counts down only on frames when the game is unpaused, using scaled deltaTime. The first
	/// check comes after one yield, so it always waits at least one frame. It stops only when t
	/// drops below 0, so a t of exactly 0 waits one more frame.
	/// </summary>
	private IEnumerator InternalWaitForSeconds(float t)
	{
		while (true)
		{
			yield return null;
			
			if (!isPaused)
			{
				t -= Time.deltaTime;
			}
			
			if (t < 0)
				yield break;
		}
	}
	
	/// <summary>
	/// Starts only in survival, only when a nonzero record exists and only if it is not already
	/// beaten. CheckForRecord then runs each second after a one-second delay.
	/// </summary>
	private void StartCheckingForRecord()
	{
		if (Stats.RecordDistance != 0 && !recordBeaten && _survivalMode)
			this.InvokeRepeating(CheckForRecord, 1, 1);
	}
	
	/// <summary>
	/// Calls CheckForAchievs after 2 seconds and then every 5 seconds, until CancelInvoke stops it.
	/// </summary>
	private void StartCheckingForAchievs()
	{
		this.InvokeRepeating(CheckForAchievs, 2, 5);
	}
	
	/// <summary>
	/// Restores the player animation, camera and UI, calls Reset, and then StartGame, which again
	/// waits for canStart.
	/// </summary>
	public void RestartGame(bool startNew) {
		
		AnimAndFXManager.instance.BruceReset();
		PlayerControl.instance.Trigger("RESPAWN");
		
		cap.ResetCam();
		
		ui.HideGameOverPane();
		Reset();
		
		System.GC.Collect();
		
		StartGame();
	}
	
	/// <summary>
	/// From Finished this starts a full restart; from any other state it only marks the controller
	/// Ready.
	/// </summary>
	public void SetReady() {
		if (currentState == State.Finished) {
			RestartGame(true);
		} else {
			currentState = State.Ready;
		}
	}

	public void TouchEventHandler(Touch t, Touchable touchedObj) {
	}
	
	
	/// <summary>
	/// Uses support1 if it is a Grenade and otherwise calls support2 without a type check. It
	/// expects one slot to hold a grenade.
	/// </summary>
	public void GrenadeClick()
	{
		if(PlayerInfo.support1 is Grenade)
			PlayerInfo.support1.Use();
		else
			PlayerInfo.support2.Use();
	}
	
	
	/// <summary>
	/// Same slot rule as GrenadeClick, applied to Molotov.
	/// </summary>
	public void MolotovClick()
	{
		if(PlayerInfo.support1 is Molotov)
			PlayerInfo.support1.Use();
		else
			PlayerInfo.support2.Use();
	}
	
	public void ReloadClick()
	{
		throw new System.NotImplementedException("REMOVE ALL TRIGGERS, CAUSE WE HAVE NO MORE WEAPON RELOAD");
	}
	
	public void ChangeWeaponClick()
	{
		throw new System.NotImplementedException("REMOVE ALL TRIGGERS, CAUSE WE HAVE NO MORE WEAPON CHANGE");
	}
	
	public int GetSpeed() {
		return _currentSpeedTier;
	}
	
	/// <summary>
	/// A tier of -1 keeps the current tier. Tiers above 1 drive Cap.vertical and mark running.
	/// Animation and town speed use the tier clamped by CurrentSpeedLimit. For example, SetSpeed(3)
	/// while Playing gives vertical 3, animation tier 2 and runningSpeeds[2], and stores 3 as the
	/// tier.
	/// </summary>
	public void SetSpeed(int speedTier)
	{
		if(speedTier == -1) speedTier = _currentSpeedTier;
		
		if(speedTier > 1)
		{
			Cap.vertical = speedTier;
			running = true;
		}
		else
		{
			Cap.vertical = -1.0f;
			running = false;
		}
		
		
		AnimAndFXManager.instance.SetSpeed(Mathf.Min(speedTier,CurrentSpeedLimit()));
		
		
		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene
		
		if (!bossScene)
		{
			town.ChangeSpeed(runningSpeeds[Mathf.Min(speedTier, CurrentSpeedLimit())]);
		}
		
		_currentSpeedTier = speedTier;
	}
	
	/// <summary>
	/// Outside Playing the clamp is 0, the idle entry in runningSpeeds.
	/// </summary>
	private int CurrentSpeedLimit() {
		return currentState != State.Playing ? 0 : 2;
	}
	
	#region Turn logic

	/// <summary>
	/// The first direction requested on a turn segment wins. Later calls are ignored until
	/// TurnSegmentEntered or TurnThresholdReached clears willTurn.
	/// </summary>
	private void StartTurning(Direction direction) {
		if (!willTurn) {
			cap.Turn(direction);
			turnDir = direction;
			
			
			willTurn = true;
		}
	}
	
	/// <summary>
	/// Clears the last spawned road item and records which exits this turn segment offers.
	/// </summary>
	private void TurnSegmentEntered(TurnRoadSegment turnSegment) {
		townBuilder.roadItemSpawner.ClearLast();
		
		currentTurn = turnSegment;
		willTurn = false;
		
		canTurnLeft = currentTurn.CanTurnLeft();
		canTurnRight = currentTurn.CanTurnRight();
		canGoStraight = currentTurn.CanGoStraight();
	}
	
	private void FinalTurnSegmentExited() {
		townBuilder.CleanupLastStreet();
	}
	
	/// <summary>
	/// If the player chose a direction, that turn is taken. Otherwise only a final turn segment
	/// picks one, trying left, then right, then straight. cap.Turn runs in every case with the
	/// current turnDir, and the flags are cleared so the next segment starts fresh.
	/// </summary>
	private void TurnThresholdReached() {
		if (willTurn) {
			Turn();
		} else {
			
			if(currentTurn.IsFinal())
			{
				if (canTurnLeft)
				{
					turnDir = Direction.Left;
				}
				else if (canTurnRight)
				{
					turnDir = Direction.Right;
				}
				else if (canGoStraight)
				{
					turnDir = Direction.Forward;
				}

				Turn();
			}
		}
		cap.Turn(turnDir);
		
		canTurnLeft = false;
		canTurnRight = false;
		canGoStraight = false;
		willTurn = false;
	}
	
	/// <summary>
	/// Rotates the town, builds the next street from the chosen anchor and marks the old turn for
	/// cleanup. The street timer restarts paused if the game is paused.
	/// </summary>
	private void Turn() {
		
		cap.FinishTurn();
		town.ChangeDirection(turnDir);
		CheckForAchievs();
		townBuilder.BuildStreetFrom(currentTurn.GetNextSegmentAnchor(turnDir), GameParams.GetRandomStreetLength());
		currentTurn.shouldCleanAfterItself = true;
		
		if (!isPaused)
		{
			streetTimer.Restart();
		}
		else
		{
			streetTimer.RestartPaused();
		}
	}

	/// <summary>
	/// Does nothing while invulnerable, and a Fireplace is always fatal. While running, a
	/// horizontal gap over 4 units triggers a dodge. For example, cap x 10 and zombie x 5 gives 5
	/// and EvadeRight. A gap within ±4, or not running, ends the run.
	/// </summary>
	private void ZombieCollided(DWEnemy zombie)
	{
		if (!IsInvulnerable())
		{

			if (zombie is Fireplace)
			{
				if (AudioControl.instance != null)
				{
					AudioControl.instance.BruceDeath();
				}

				CouldntEvadeObstacleHit(zombie.transform);
			}
			else if (running && cap.transform.position.x - zombie.transform.position.x > 4)

			{
				AnimAndFXManager.instance.EvadeRight();
			}
			else if (running && cap.transform.position.x - zombie.transform.position.x < -4)

			{
				AnimAndFXManager.instance.EvadeLeft();
			}
			else
			{
				if (AudioControl.instance != null)
				{
					AudioControl.instance.BruceDeath();
				}
				CouldntEvadeObstacleHit(zombie.transform);
			}
		}
	}	
		
	
	public int GetZombiesKilled() {
		return zombiesKilledThisRun;
	}
	
	/// <summary>
	/// Skips a zombie already flagged dead so a kill is counted once. XP is the reward times the
	/// combo, support-coin and clothing XP multipliers, divided by ln(level) with a floor of 1. For
	/// example, reward 10 at level 20 gives 10 / 3.0 = 3 XP, and level 1 divides by 1.
	/// </summary>
	private void ZombieKilled(DWEnemy zombie) {

		if (zombie.isDead)
		{
			return;
		}


		zombiesKilledThisRun++;
		ComboManager.AddZombie();

		DWReward reward = zombie.GetReward();
		AwardMultiplied(reward);
		
		if (AudioControl.instance != null)
		{
			AudioControl.instance.ZombieKilled();
		}

		float xpCoeff = Mathf.Log(PlayerInfo.Level);
		if (xpCoeff < 1) xpCoeff = 1;
		
		if (!TryModeInfo.tryModeActive)
			PlayerInfo.AddXP((int) ((reward.amount * ComboManager.currentPointMultiplier * DWSupportManager.coinsMultiplier * clothing.stats.experienceMultiplier) / xpCoeff));

		specialPowers.ChargeSpecialPowers();
		UpdateCoins();
		UpdateZombiesKilled();
	}
	
	/// <summary>
	/// Shows the multiplied coins, not the raw stored total.
	/// </summary>
	public void UpdateCoins() //updates related UI
	{
		UIControl.instance.coinsDisplay.text = GetMultipliedCoinsThisRun().ToString();
	}

	public void UpdateZombiesKilled() //updates related UI
	{
		UIControl.instance.zombiesKilledDisplay.text = GetZombiesKilled().ToString();
	}
	
	/// <summary>
	/// Ignored while invulnerable or after Finished, so more hits after a loss cannot call GameOver
	/// again. The rear variant plays the trip animation without a point.
	/// </summary>
	private void CouldntEvadeObstacleHit(Transform animPlayPoint, bool front = true) {
		if (!IsInvulnerable() && currentState != State.Finished)
		{
			if(front)
				cap.PlayObstacleHit(animPlayPoint);
			else
				cap.PlayObstacleTrip(null);

			GameOver();
		}
	}

	public void DamagePlayer(float dmg)
	{
		health.Damage(dmg);
	}

	public bool IsPlayerAlive()
	{
		return health.IsAlive();
	}
	
	
	/// <summary>
	/// Works like CouldntEvadeObstacleHit, except the trip animation also receives the hit point.
	/// </summary>
	private void RoadObstacleHit(Transform playAnimPoint, bool front) {
		if (!IsInvulnerable() && currentState != State.Finished)
		{
			if (front)
				cap.PlayObstacleHit(playAnimPoint);
			else
				cap.PlayObstacleTrip(playAnimPoint);

			GameOver();
		}
	}
	
	private void RoadEndHit() {
	}
	
	/// <summary>
	/// Any one source is enough; try mode is always invulnerable.
	/// </summary>
	private bool IsInvulnerable() {
		return cap.invulnerableFromAnim || godMode || recentlyContinued || TryModeInfo.tryModeActive;
	}

	public void ChangeTownSpeed(float factor)
	{
		town.ChangeSpeed(factor);
	}
	
	/// <summary>
	/// Scales the distance and buffers fractions, moving only whole units once the buffer goes
	/// strictly above 1. For example, 0.7 + 0.6 = 1.3 adds 1 and leaves 0.3, while exactly 1.0
	/// keeps waiting.
	/// </summary>
	public void AddDistanceTravelled(float distance)
	{
		distanceRemainder += distance * GameParams.distanceDisplayMultiplier;
		
		if (distanceRemainder > 1) {
			
			int intDistance = (int)distanceRemainder;
			
			DistanceTravelled += intDistance;
			distanceRemainder -= intDistance;
		}
	}
	
	/// <summary>
	/// After the first success RecordBeaten cancels the repeating check.
	/// </summary>
	private void CheckForRecord()
	{
		if (DistanceTravelled > Stats.RecordDistance)
			RecordBeaten();
	}
	
	private void RecordBeaten()
	{
		recordBeaten = true;
		this.CancelInvoke(CheckForRecord);
	}
	
	/// <summary>
	/// Updates missions only when a chapter is selected. Points come from the multiplied coins and
	/// the distance.
	/// </summary>
	private void CheckMissionProgress(bool won)
	{
		if (DWChapters.selectedChapter != null) {
			DWChapters.selectedChapter.UpdateMissions(GetMultipliedCoinsThisRun(), GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false), DistanceTravelled, zombiesKilledThisRun, runTimer.time, true, won);
		}
	}
	
	/// <summary>
	/// Skipped in try mode. Current-run values use the multiplied coins; overall values come from
	/// Stats.
	/// </summary>
	private void CheckForAchievs() {
		if (TryModeInfo.tryModeActive)
			return;
		
		// Current run
		Achievements.TryUnlocking(Achievements.Type.Coins, GetMultipliedCoinsThisRun(), false);
		Achievements.TryUnlocking(Achievements.Type.Skulls, GetMultipliedSpecialCoinsCollected(), false);
		Achievements.TryUnlocking(Achievements.Type.Distance, DistanceTravelled, false);
		Achievements.TryUnlocking(Achievements.Type.Kills, zombiesKilledThisRun, true);
		// Overall
		Achievements.TryUnlocking(Achievements.Type.CoinsTotal, Stats.OverallCoins, false);
		Achievements.TryUnlocking(Achievements.Type.SkullsTotal, Stats.OverallSkulls, false);
		Achievements.TryUnlocking(Achievements.Type.KillsTotal, Stats.OverallZombiesKilled, true);
	}

	/// <summary>
	/// A street timer expiry counts as an unavoidable frontal hit with no animation point.
	/// </summary>
	public void StreetTimeout() {
		CouldntEvadeObstacleHit(null);
	}
	
	
	public void MinutePassed() {
	}
	#endregion
	
	#region Game Reset
	
	/// <summary>
	/// Returns to Ready and resets the town, builder, subsystems and every counter, the counters
	/// through their encoded properties. CancelInvoke() stops all repeating checks started with
	/// InvokeRepeating.
	/// </summary>
	public void Reset()
	{
		runDataAdded = false;
		
		currentState = State.Ready;
		town.Reset();
		townBuilder.Reset();
		
		SetupGameParameters();
		DWSupportManager.Reset();
		
		cap.Reset();

		zombiesKilledThisRun = 0;
		coinsThisRun = 0;
		ui.Reset ();
		SwipeController.ResetTotalDistance ();
		SpecialCoinsCollected = 0;
		DistanceTravelled = 0;
		NextContinueCost = 1;

		if (audioControl != null)
			audioControl.Reset ();
		
		lostAtTurn = false;

		recordBeaten = false;
		isPaused = false;
		canBePaused = false;
		ui.TogglePauseButton (false);
		
		canExit = false;
		
		zombieSpawner.Restart ();
		
		ComboManager.Reset();
		
		CancelInvoke ();
		
		
		cap.stageRunStart = true;
		
	}

	/// <summary>
	/// Needs a selected chapter, since SetWon is called on it. The run is booked as won before
	/// FinishRun(false), which skips the fail pane. Gameplay systems are then stopped and the win
	/// popup shows the multiplied totals.
	/// </summary>
	public void WinLevel() {
		joystick.SetActive(false);
		if (TutorialManager.currentState == TutorialState.InProgress)
		{
			TutorialManager.SetInGameCompleted();
		}
		else if (TutorialManager.currentState == TutorialState.Retaking)
		{
			TutorialManager.SetCompleted();
		}
		DWChapters.selectedChapter.SetWon();
		
		AccountRunData(true);
		FinishRun(false);
		
		SetGameRunning (false);

		currentState = State.Finished;
		UnpauseGame();
		ui.pausePane.Hide();
		town.Stop();
		zombieSpawner.Stop();
		streetTimer.Stop();
		runTimer.Pause();
		ComboManager.Reset();
		GSAnimatorsManager.instance.StopAnimations();

		ui.TogglePauseButton (false);
		
		canBePaused = false;
		this.CancelInvoke(StartCheckingForRecord);
		
		if (!TryModeInfo.tryModeActive && Leaderboards.IsLoggedIn())
		{
			Leaderboards.PostScore(zombiesKilledThisRun);
		}
		int skullCount = GetMultipliedSpecialCoinsCollected();
		int coins = GetMultipliedCoinsThisRun();
		int dist = DistanceTravelled;
		int points = GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false);
		int kills = zombiesKilledThisRun;

		popupsManager.ShowGameOverpopup(coins, skullCount, dist, points, kills, true, false);
	}
	
	/// <summary>
	/// Unlike WinLevel, this pauses the game instead of unpausing it. It leaves town and street
	/// timer alone, since the boss scene has none.
	/// </summary>
	public void WinBossLevel()
	{
		joystick.SetActive(false);
		DWChapters.selectedChapter.SetWon();
		
		PauseGame();
		ui.pausePane.Hide();
		
		AccountRunData(true);
		FinishRun(false);
		
		SetGameRunning (false);
				
		currentState = State.Finished;
		runTimer.Pause();
		ComboManager.Reset();
		GSAnimatorsManager.instance.StopAnimations();


		ui.TogglePauseButton (false);		
		canBePaused = false;
		
		int skullCount = GetMultipliedSpecialCoinsCollected();
		int coins = GetMultipliedCoinsThisRun();
		int dist = DistanceTravelled;
		int points = GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false);
		int kills = zombiesKilledThisRun; 
		
		popupsManager.ShowGameOverpopup(coins, skullCount, dist, points, kills, true, false);
	}
	
	#endregion
	#region Caching
	
	/// <summary>
	/// Runs before the scene changes to the boss scene. It stores the totals in statics, builds the
	/// current RunData and keeps it for AccountRunData there.
	/// </summary>
	public void CacheProgress()
	{
		// The raw coins: the boss scene's payout applies the support multiplier once more.
		RunCoins = coinsThisRun;
		RunSpecialCoins = GetMultipliedSpecialCoinsCollected();
		RunDistance = DistanceTravelled;
		RunPoints = GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false);
		RunKills = zombiesKilledThisRun;

		TimeCache = runTimer.time.ToFloorInt();
		
		CreateRunData();
		CachedRunData = currentRunData;
	}
	
	/// <summary>
	/// Writes through the encoded properties, so each statement re-encodes the value. It also
	/// restores health, armor and the two special-power progress bars.
	/// </summary>
	public void UnCacheProgress()
	{
		coinsThisRun =RunCoins;
		SpecialCoinsCollected = RunSpecialCoins;
		DistanceTravelled = RunDistance;
		zombiesKilledThisRun = RunKills;

		health.currentHealth = Cache_currentHealth;
		health.currentArmor = Cache_currentArmor;
		specialPowers.SetFuryProgress(Cache_Fury);
		specialPowers.SetPunchProgress(Cache_Punch);
	}

	public bool IsTimeOver()
	{
		return timeOver;
	}
	
	/// <summary>
	/// The flag makes DeathSequenceC skip the death animation. FinalizeGameOver clears it.
	/// </summary>
	public void TimeOver()
	{
		timeOver = true;
		GameOver();
	}

	#endregion

	/// <summary>
	/// Runs once per run because of runDataAdded. In the boss scene the cached pre-boss data
	/// replaces the new data and takes the cached time. Coins and diamonds are paid in multiplied
	/// form, and the payout, kills and saves are skipped in try mode. Missions update only for
	/// chapter runs outside try mode.
	/// </summary>
	public void AccountRunData(bool won = false) {
		if (runDataAdded)
		{
			return; // Don't add when not 1st time
		}
		
		CreateRunData();

		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene
		
		if (bossScene && CachedRunData != null)
		{
			currentRunData = CachedRunData;
			
			currentRunData.SetTime((int) TimeCache);
		}
		
		if (currentRunData != null)
			Stats.AddRunResults (currentRunData, runTimer.time.ToFloorInt(), SwipeController.GetTotalDistance(), 0, 0, 0, zombiesKilledThisRun);
		if (!TryModeInfo.tryModeActive)
		{
			PlayerInfo.AddCoins (GetMultipliedCoinsThisRun());
			PlayerInfo.AddDiamonds (GetMultipliedSpecialCoinsCollected());
		}
		
		runDataAdded = true;
		
		if (!TryModeInfo.tryModeActive)
		{
			PlayerInfo.zombiesKilled += zombiesKilledThisRun;
			PlayerInfo.Save ();
			
			CheckForAchievs();
		}
		
		if (!_survivalMode && !TryModeInfo.tryModeActive) CheckMissionProgress(won);
		DWMission.SaveMissions();
	}
	
	/// <summary>
	/// Hides the UI and leaves the gate animation on its last frame.
	/// </summary>
	private void TimeOverSequence() {
		ui.gameObject.SetActive(false);
		gateClosingAnimation.wrapMode = WrapMode.ClampForever;
		gateClosingAnimation.Rewind();
		gateClosingAnimation.Play();
		audioControl.GateClosing();
	}

	/// <summary>
	/// Books the run as lost; this does nothing if a win already booked it. It then stops gameplay,
	/// pauses, marks the state Finished and stops town and street timer outside the boss scene. It
	/// logs analytics, posts kills to the leaderboard unless in try mode, and shows the loss popup.
	/// </summary>
	public void GameOver() {
		AccountRunData(false);
		
		if (audioControl != null)
		{
			audioControl.StopTimeEndingSound();
		}
		
		
		SetGameRunning (false);
		
		currentState = State.Finished;
		PauseGame();
		ui.pausePane.Hide();
		
		SetGameRunning (false);
		
		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene

		if (!bossScene)
		{
			town.Stop ();
			streetTimer.Stop();
		}
		
		RunEndAnalytics(bossScene, runTimer.GetTime());
		
		zombieSpawner.Pause();
		runTimer.Pause();
		
		ComboManager.Reset();
		
		if (!TryModeInfo.tryModeActive && Leaderboards.IsLoggedIn())
		{
			Leaderboards.PostScore(zombiesKilledThisRun);
		}
		int skullCount = GetMultipliedSpecialCoinsCollected();
		int coins = GetMultipliedCoinsThisRun();
		int dist = DistanceTravelled;
		int points = GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false);
		int kills = zombiesKilledThisRun;
		popupsManager.ShowGameOverpopup(coins, skullCount, dist, points, kills, false, false);
	}
	
	/// <summary>
	/// During a tutorial the player sees the retry page, the town backs off and Continue runs after
	/// 3 unpaused seconds. Otherwise the death sequence plays, and in survival the leaderboard
	/// reward check runs. In both cases timeOver is cleared.
	/// </summary>
	public void FinalizeGameOver() {
		if (TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking)
		{
			ui.gameObject.SetActive(true);
			ui.TogglePauseButton (false);
			canBePaused = false;
			this.CancelInvoke(StartCheckingForRecord);
			TutorialManager.ShowPage (4); // Nice try

			town.BackOff();
			StartCoroutine(ContinueAfter(3));
		}
		else
		{
			DeathSequence();
			ui.TogglePauseButton (false);
			canBePaused = false;
			this.CancelInvoke(StartCheckingForRecord);
			if (survivalMode &&  LeaderboardRewards.instance != null) 
			{
				LeaderboardRewards.instance.CheckScore();
			}
		}

		timeOver = false;
	}
	
	
	IEnumerator ContinueAfter(float time)
	{
		yield return StartCoroutine (InternalWaitForSeconds (time));
		TutorialManager.HidePages();
		Continue ();
	}
	
	
	
	/// <summary>
	/// Uses scaled time, so a time scale of 0 stretches the shield.
	/// </summary>
	public IEnumerator StopInvulnerable() {
		yield return new WaitForSeconds (CONFIG_CONTINUE_SHIELD_TIME);
		recentlyContinued = false;
		
		// visual indicator
		AnimAndFXManager.StopPWUpFX (PowerupType.shield);
	}
	
	/// <summary>
	/// Gives the shield, doubles the continue cost (1, 2, 4, …) and restarts every subsystem in
	/// Playing. After a loss at a turn it builds the next street, trying left, then right, then
	/// straight. For the right exit, the direction depends on whether the turn's side is FRONT.
	/// </summary>
	public void Continue() {
		recentlyContinued = true;
		AnimAndFXManager.StartPWUpFX (PowerupType.shield);
		StartCoroutine (StopInvulnerable ());
		
 		NextContinueCost *= 2;
		
		SetGameRunning (true);
		
		zombieSpawner.Resume ();
		DWSupportManager.Continue();
		currentState = State.Playing;
		
		OnScreenJoystick.instance.StartController();
		town.Run ();
		
		streetTimer.Restart();
		runTimer.Unpause();
		
		cap.Continue ();
		
		if (lostAtTurn) {
			if (currentTurn.CanTurnLeft()) {
				town.ChangeDirection(Direction.Left);
				townBuilder.BuildStreetFrom(currentTurn.GetNextSegmentAnchorLeft(), GameParams.GetRandomStreetLength());
				currentTurn.shouldCleanAfterItself = true;
			} else if (currentTurn.CanTurnRight()) {
				town.ChangeDirection(currentTurn.Side == ChoseStreat.ChoseSide.FRONT ? Direction.Right : Direction.Left);
				townBuilder.BuildStreetFrom(currentTurn.GetNextSegmentAnchorRight(), GameParams.GetRandomStreetLength());
				currentTurn.shouldCleanAfterItself = true;
			} else if (currentTurn.CanGoStraight()) {
				town.ChangeDirection(Direction.Forward);
				townBuilder.BuildStreetFrom(currentTurn.nextStraightSegmentAnchor, GameParams.GetRandomStreetLength());
				currentTurn.shouldCleanAfterItself = true;
			}
		}

		lostAtTurn = false;
		ui.TogglePauseButton(true);
		canBePaused = true;
		
		StartCheckingForRecord();
	}
	
	
	/// <summary>
	/// isDead makes this run once per run. Start and Run clear it.
	/// </summary>
	public void DeathSequence()
	{
		if (isDead)
			return;

		isDead = true;

		if (audioControl != null)
			audioControl.dialog.PlayGameOver();

		StartCoroutine(DeathSequenceC());
	}


	/// <summary>
	/// In try mode or after a time-over there is no death trigger or ending animation; the run
	/// finishes at once with the fail pane.
	/// </summary>
	IEnumerator DeathSequenceC()
	{
		if (!TryModeInfo.tryModeActive && !timeOver)
		{
			PlayerControl.instance.Trigger("DEATH");
			
			// Special event zombies respawn on last street
			zombieSpawner.ResumeSpecial();
			
			yield return StartCoroutine (EndingAnimation());
		}
		
		FinishRun();
	}
	
	
	/// <summary>
	/// t gains scaled deltaTime / 6 each frame and the time scale is 1 + t / 2. Because the time
	/// scale rises with t, t reaches 2 after about 12 × ln 2 ≈ 8.3 real seconds, at a time scale of
	/// 2. A tap ends it early, and the time scale is then reset to 1.
	/// </summary>
	IEnumerator EndingAnimation()
	{
		float t = 0;
		while (t < 2 && Input.GetMouseButtonDown(0) == false) {
			yield return null;
			t += Time.deltaTime / 6;
			Time.timeScale = Mathf.Min(1 + t / 2, 3.5f);
		}
		Time.timeScale = 1;
	}



	/// <summary>
	/// Raises gameEndEvent and stops the supports and the run timer. It clears road items and lets
	/// ContinueFinishingRun do the saving.
	/// </summary>
	public void FinishRun(bool showFailPopup = true) {

		if (gameEndEvent != null) gameEndEvent();

		DWSupportManager.GameOver();
		
		runTimer.Stop ();
		DWSupportManager.Stop();
		
		townBuilder.roadItemSpawner.ClearAll();

		ui.RunFinished ();

		StartCoroutine(ContinueFinishingRun(showFailPopup));
	}


	/// <summary>
	/// A loss posts kills and shows the game-over pane in the same frame. A win waits one frame and
	/// stops all effects. Both paths save achievements and prefs and set canExit, which lets the
	/// hardware back button leave.
	/// </summary>
	IEnumerator ContinueFinishingRun(bool showFailPopup)
	{
		if (showFailPopup)
		{
			if (Leaderboards.IsLoggedIn())
			{
				Leaderboards.PostScore (zombiesKilledThisRun);
			}
			ui.ShowGameOverPane(GetMultipliedCoinsThisRun(), GetMultipliedSpecialCoinsCollected(), DistanceTravelled, GameHelper.CalcPoints(GetMultipliedCoinsThisRun(), DistanceTravelled, false), zombiesKilledThisRun);
		}
		else
		{
			yield return null;
			
			if (audioControl != null)
			{
				audioControl.StopAllSFX();
			}
		}

			Achievements.Save();
			PlayerPrefs.Save ();
			
			canExit = true;
	}
	
	/// <summary>
	/// Builds the record from the multiplied totals. In the boss scene its time comes from
	/// TimeCache instead of this scene's timer.
	/// </summary>
	private void CreateRunData()
	{
		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene
		
		currentRunData = new RunData(GetMultipliedSpecialCoinsCollected(), 
			GetMultipliedCoinsThisRun(), 
			DistanceTravelled, 
			PlayerInfo.UsedItemSet,
			recordBeaten, 
			false, 
			SwipeController.GetTotalDistance(), 
			0, 
			0, 
			0, 
			bossScene ? (int)TimeCache : runTimer.time.ToFloorInt()
			);
	}
	
	/// <summary>
	/// Does nothing until run data has been built.
	/// </summary>
	public void SetRunDataToShare() {
		if (currentRunData != null) {
			currentRunData.hasAutoPost = true;
		}
	}
	
	public void PlayLevelUp() {
		GSMenuManager.showLevelUpRewards = true;
	}
	
	
	private void AchievementUnlocked(Achievements.Type acType, int tier, string message) {
	}
	
	/// <summary>
	/// Pausing needs Playing, permission from canBePaused, and no current pause.
	/// </summary>
	public bool CanBePaused() {
		return currentState == State.Playing && canBePaused && !isPaused;
	}
	
	public void SetCanBePaused(bool b) {
		canBePaused = b;
	}
	
	/// <summary>
	/// Any exception from iTween.Pause is swallowed so the rest of the pause still runs. Cap, town
	/// and street timer exist only outside the boss scene. Held buttons are released and firing
	/// stops so nothing stays triggered.
	/// </summary>
	public void PauseGame()
	{
		try{
		iTween.Pause();
		}
		catch(System.Exception){
		}

		Scene scene = SceneManager.GetActiveScene ();
		bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene

		if (!bossScene)
		{
			cap.Pause ();
			town.Pause ();
			streetTimer.Pause();
		}
		runTimer.Pause ();
		
		if (audioControl != null)
		{
			audioControl.Pause();
		}
		
		isPaused = true;
		
		zombieSpawner.Pause ();
		
		// Must be read before SetGameRunning(false), which would make it report false.
		tutorialWeaponEnabledCache = weapon.IsRunning();
		SetGameRunning (false);
		DWSupportManager.Pause();
		GSAnimatorsManager.instance.StopAnimations();

		foreach (ButtonPress button in Object.FindObjectsOfType(typeof(ButtonPress)))
		{
			button.UnPressOnPause();
		}
		
		weapon.UnTriggerFire();
	}
	
	public void UnpauseGameAfterCountDown()
	{
		UnpauseGame ();
	}
	
	/// <summary>
	/// Counts down with the pause button hidden: ready for 0.8 s, then go for 0.6 s, in scaled
	/// time. It cancels any pending invoke of UnpauseGame before calling it directly.
	/// </summary>
	IEnumerator UnpauseC()
	{
		joystick.SetActive(true);

		currentState = State.CountingDown;
		
		ui.TogglePauseButton(false);
		
		iTween.ScaleFrom(readyGO, iTween.Hash("time", 0.4f, "scale", Vector3.zero, "easetype", iTween.EaseType.easeOutCubic));
		readyGO.SetActive(true);
		yield return new WaitForSeconds(0.8f);
		iTween.ScaleFrom(goGO, iTween.Hash("time", 0.3f, "scale", Vector3.zero, "easetype", iTween.EaseType.easeOutCubic));
		readyGO.SetActive(false);
		goGO.SetActive(true);
		yield return new WaitForSeconds(0.6f);
		goGO.SetActive(false);
		
		this.CancelInvoke(UnpauseGame);
		UnpauseGame();
	}
	
	/// <summary>
	/// Restarts the subsystems even when not paused; everything else runs only if a pause is
	/// active. In a tutorial the weapon returns to its cached state. The pause button comes back
	/// only if pausing is allowed.
	/// </summary>
	public void UnpauseGame()
	{
		SetGameRunning(true);
		if (isPaused)
		{
			Time.timeScale = 1;
			if (TutorialManager.currentState != TutorialState.InProgress && TutorialManager.currentState != TutorialState.Retaking)
			{
				SetGameRunning(true);
			}
			else
			{
				SetGameRunning(tutorialWeaponEnabledCache);
				if (tutorialMovementEnabledCache)
				{
					OnScreenJoystick.instance.StartController();
				}
			}

			currentState = State.Playing;
			iTween.Resume();

			Scene scene = SceneManager.GetActiveScene ();
			bool bossScene = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss; // Is boss scene

			if (!bossScene)
			{
				cap.Unpause ();
				town.Unpause ();
				streetTimer.Unpause();
			}
			
			zombieSpawner.Resume ();
			runTimer.Unpause ();
			
			if (audioControl != null)
			{
				audioControl.Resume();
			}
			
			isPaused = false;
			DWSupportManager.Unpause();
			GSAnimatorsManager.instance.StartAnimations();
			if (canBePaused) {
				ui.TogglePauseButton(true);
			}
		}
	}
	
	/// <summary>
	/// In Playing with pausing allowed, back toggles pause and resume through the UI. In Finished
	/// it goes to the main menu once canExit is set. Ready and CountingDown ignore it.
	/// </summary>
	public void HardwareBackAction() {
		if (currentState == State.Playing)
		{
			if (canBePaused)
			{
				if (isPaused)
				{
					ui.ResumeAction();
					GSUIController.instance.OnGameResumed();
				}
				else if (canBePaused)
				{
					ui.PauseAction();
					GSUIController.instance.OnGamePaused();
				}
			}
		}
		else if (currentState == State.Finished && canExit)
		{
			ui.BackToMainAction();
		}
	}
	
	/// <summary>
	/// All of these are static events, so OnDestroy must remove the same handlers. Otherwise a
	/// destroyed controller would keep receiving calls.
	/// </summary>
	private void RegisterForEvents() {
		Touchable.touchDelegate += TouchEventHandler;
			
		TurnRoadSegment.EnteredEvent += TurnSegmentEntered;
		TurnRoadSegment.FinalTurnExitedEvent += FinalTurnSegmentExited;
		TurnRoadSegment.TurnMissedEvent += TurnThresholdReached;
		
		DWEnemy.zombieCollided += ZombieCollided;
		DWEnemy.zombieCollided += DWSupportManager.ZombieCollided;
		
		DWEnemy.zombieKilled += ZombieKilled;
		
		Achievement.UnlockedEvent += AchievementUnlocked;
		PlayerInfo.LevelUpEvent += PlayLevelUp;
	}

	public void ActivJoystick()
	{
		joystick.SetActive(true);
	}
	
	private void UnregisterFromEvents() {
		Touchable.touchDelegate -= TouchEventHandler;
			
		TurnRoadSegment.EnteredEvent -= TurnSegmentEntered;
		TurnRoadSegment.FinalTurnExitedEvent -= FinalTurnSegmentExited;
		TurnRoadSegment.TurnMissedEvent -= TurnThresholdReached;
		
		DWEnemy.zombieCollided -= ZombieCollided;
		DWEnemy.zombieCollided -= DWSupportManager.ZombieCollided;

		DWEnemy.zombieKilled -= ZombieKilled;
		
		Achievement.UnlockedEvent -= AchievementUnlocked;
		PlayerInfo.LevelUpEvent -= PlayLevelUp;
	}
	
	public bool IsPlaying()
	{
		return currentState == State.Playing;
	}

	public bool gamePaused
	{
		get{
			return isPaused;
		}
	}

	bool tutorialLostFocusPause = false;

	/// <summary>
	/// During the tutorial it pauses directly and remembers doing so, so only that pause is undone
	/// on return. Otherwise it opens the pause UI when the app goes to the background and never
	/// resumes by itself.
	/// </summary>
	void OnApplicationPause(bool paused)
	{
		if (GSTutorialController.instance.IsTutorialInProgress())
		{
			if (paused)
			{
				if (!isPaused)
				{
					PauseGame();
					tutorialLostFocusPause = true;
				}
			}
			else
			{
				if (tutorialLostFocusPause)
				{
					UnpauseGame();
					tutorialLostFocusPause = false;
				}
			}
			return;
		}

		if (paused && !isPaused && canBePaused)
		{
			ui.PauseAction();
			GSUIController.instance.OnGamePaused();
		}
	}
	
	/// <summary>
	/// Gets and initializes the RunTimer again on every call. Clothing is set up before the
	/// no-overheat check reads clothing.stats, and health is set up last.
	/// </summary>
	public void SetupGameParameters()
	{
		runTimer = this.GetComponentInChildren<RunTimer>();
		runTimer.Init(this);
		
		specialPowers.Setup();
		clothing.Setup();
		powerupManager.Setup();

		weapon.SetTryMode(TryModeInfo.tryModeActive);
		weapon.Setup();

		NoOverheatStartRunCheck();
		health.Setup();
		
	}

	/// <summary>
	/// Recomputes weapon and health stats without a full Setup.
	/// </summary>
	public void RecountGameParameters()
	{
		weapon.SetWeaponsStats();
		health.SetHealthStats();
	}

	/// <summary>
	/// Turns the four combat subsystems on or off together.
	/// </summary>
	public void SetGameRunning(bool running)
	{
		specialPowers.SetRunning(running);
		powerupManager.SetRunning(running);
		weapon.SetRunning(running);
		health.SetRunning(running);
	}
	
	/// <summary>
	/// Fast reload grants no-overheat and uses up one support item per run. Clothing with
	/// no-overheat grants it for free. Boss_Prefab never uses up an item, nor a Reset before the run
	/// starts. An emptied support is unequipped from both slots.
	/// </summary>
	public void NoOverheatStartRunCheck()
	{
		bool noOverheat = false;
		bool fastReloadCheck = false;
		
		if (DWEquipmentManager.firstSupportSlot == SupportType.FastReload || DWEquipmentManager.secondSupportSlot == SupportType.FastReload)
		{
			if (PlayerInfo.GetSupportAmount(SupportType.FastReload) >= 1)
			{
				noOverheat = true;
				fastReloadCheck = true;
			}
		}
		
		if (clothing.stats.nooverheating) {
			noOverheat = true;
			fastReloadCheck = false;
		}
		
		// The scene is matched by name here, not by build index. Reset calls this in Ready and Run
		// calls it in Playing, since Run sets Playing first.
		if (SceneManager.GetActiveScene().name == "Boss_Prefab" || currentState != State.Playing)
			fastReloadCheck = false;
		
		if (noOverheat)
			weapon.ActivateNoOverheat();
		
		// Example: FastReload in the first slot with 1 left, during a Playing run. One is used,
		// the count reads 0 and the first slot becomes None.
		if (fastReloadCheck)
		{
			DWSupportManager.UseSupport(SupportType.FastReload);
			if (PlayerInfo.GetSupportAmount(SupportType.FastReload) == 0)
			{
				if (DWEquipmentManager.firstSupportSlot == SupportType.FastReload) DWEquipmentManager.EquipFirstSupport(SupportType.None);
				if (DWEquipmentManager.secondSupportSlot == SupportType.FastReload) DWEquipmentManager.EquipSecondSupport(SupportType.None);
			}
		}
		
		
	}
	
}
