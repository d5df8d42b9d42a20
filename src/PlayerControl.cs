/*
 * Drives the player robot from the move joystick. Dir reads the stick, feeds the run speed to the
 * hero animator and run particles, and FixedUpdate turns the player toward the stick, while
 * MoveVector zeroes any axis that would overlap a nearby mutant. Animator triggers pass through
 * Trigger, which also sets the death and specialPowers flags that stop movement; robot animation
 * events hooked up in Start clear those flags again. A static instance set in Awake lets other
 * scripts reach the player, and StartCutScene and EndCutScene pause and restore the run around a
 * cut scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Serializable so that lists of these can be filled in the inspector; Launch and Ending treat a
/// whole group of particle systems as one effect.
/// </summary>
[System.Serializable]
public class RobotParticleEffectContener{
	public string name;
	public List<ParticleSystem> particleSystems;

	/// <summary>
	/// Activates each GameObject before calling Play on its system; an empty list does nothing and
	/// a null list throws.
	/// </summary>
	public void Launch(){
		particleSystems.ForEach (particle =>{
			particle.gameObject.SetActive (true);
			particle.Play ();
		});
	}

	/// <summary>
	/// The reverse of Launch: it deactivates each GameObject and then stops its system.
	/// </summary>
	public void Ending(){
		particleSystems.ForEach (particle =>{
			particle.gameObject.SetActive (false);
			particle.Stop ();
		});
	}

	public List<ParticleSystem> ParticleSystems{
		get{ return particleSystems; }
	}
}


/// <summary>
/// Other scripts reach the player through the static instance, and Awake overwrites it, so the last
/// PlayerControl to wake is the one held.
/// </summary>
public class PlayerControl : MonoBehaviour {
	public static PlayerControl instance;

	public GSFadingText alertNoAmmo;//—ообщение что закончились патроны

	/// <summary>
	/// Raised with 4 when flight starts and with 1 on landing. FlyStart, StopFly and LandingRun
	/// invoke it directly, so a handler must be attached before any of them runs.
	/// </summary>
	public delegate void OnFly(int modi);
	public event OnFly onFly;

	public delegate void OnSupportActivated(SupportType supportType);
	public static event OnSupportActivated onSupportActivated;

	/// <summary>
	/// The event is static, so its handlers belong to no single player; this raises it only when at
	/// least one handler is attached.
	/// </summary>
	public void PlaySoundEvent(SupportType supportType) {
		if(onSupportActivated != null)
			onSupportActivated(supportType);
	}

	void Awake(){instance = this;}

	/// <summary>
	/// While true, Update skips the death handling even when GameController reports the player
	/// dead; only NoClipRun sets it.
	/// </summary>
	bool goodMode;

	/// <summary>
	/// When set, MoveVector returns Dir without the mutant overlap filter.
	/// </summary>
	[SerializeField] bool noclip;

	[SerializeField] RobotEventAnimation robotEvent;
	[SerializeField] GameObject ui;
	[SerializeField] GameObject shadow;
	[SerializeField] Transform character;
	[SerializeField] GSJoystick moveJoystick;
	[SerializeField] Animator heroAnimator;
	[SerializeField] Animator cameraAnimation;
	[SerializeField] ButtonPress primaryWepon;
	[SerializeField] ButtonPress secondaryWepon;
	[SerializeField] Button primarySuport;
	[SerializeField] Button secondarySupport;
	[SerializeField] Button furryButton;
	[SerializeField] Button powerpunchButon;
	[SerializeField] Button flyButton;
	[SerializeField] GSWeapon weapon;
	[SerializeField] Transform midlePoint;
	[SerializeField] Town town;
	public Transform player;
	[SerializeField] Transform marker;

	/// <summary>
	/// Indexed by position: 0 is the run effect, 1 power punch, 2 fury and 3 fly, so the order in
	/// the inspector matters.
	/// </summary>
	[SerializeField] public List<RobotParticleEffectContener> robotParticle;
	public GameObject powerPunchParticle;

	[SerializeField] GSRobotSoundManager soundManager;

	/// <summary>
	/// RotateCoroutine advances its clock at six times TimeManager.deltaTime, so a turn lasts about
	/// timeRotate/6. With 0, progress is 0/0, which is NaN, the loop test fails and the turn snaps
	/// at once.
	/// </summary>
	[Range(0,100)][SerializeField] float timeRotate = 0.25f;
	float sensitivitySlow = 1f;
	float sensitivityFast = 10f;

	/// <summary>
	/// CheckPosition blocks an axis when a mutant lies within this radius plus the mutant's
	/// collisionRadius.
	/// </summary>
	[Range(0, 20)][SerializeField] public float radius;
	/// <summary>
	/// Dir sets the run particles' start speed to minus the stick magnitude times this; for
	/// example, magnitude 0.5 with 8 gives -4.
	/// </summary>
	[Range(0, 20)][SerializeField] float runParticleStartSpeed;
	/// <summary>
	/// Outside the boss arena this is the floor for both the RUN animator value and the forward
	/// move component, so the robot keeps running forward with the stick released.
	/// </summary>
	public float minimumSpeed = 0.2f;

	List<DWEnemy> nearZombi = new List<DWEnemy> ();
	/// <summary>
	/// The initial SWITCH_WEAPON value that Start writes to the animator.
	/// </summary>
	int switchWeapon = 0;

	/// <summary>
	/// Animator parameter and trigger names; Trigger checks several of them to update state flags
	/// before it fires the trigger.
	/// </summary>
	public const string RUN = "RUN";
	public const string PRIMARY_SHOT = "PRIMARY_SHOT";
	public const string SECONDARY_SHOT = "SECONDARY_SHOT";
	public const string GRANAT = "GRANAT";
	public const string MOLOTOV = "MOLOTOV";
	public const string DEATH = "DEATH";
	public const string SWITCH_WEAPON = "SWITCHWEPON";
	public const string RESPAWN = "RESPAWN";
	public const string FLY = "COMBO_FLY";
	public const string FLY_END = "FLY_END";
	public const string POWERPUNCH = "COMBO_WAVE";
	public const string FURY = "COMBO_FURY";
	public const string FURY_LOOP = "COMBO_FURY_LOOP";
	public const string FURY_SHOT = "FURY_SHOT";
	public const string FURY_END = "FURY_END";
	public const string TAKE_HIT = "TAKE_HIT";

	public const string RUN_CAMERA = "RUN";
	public const string STOP_CAMERA = "STOP";
	public const string TURN_RIGHT = "TURN_RIGHT";
	public const string TURN_LEFT = "TURN_LEFT";

	public const string CUT_SCENE = "CUT_SCENE";

	/// <summary>
	/// Public so other scripts can change it; LimitedRun.SetBool clears it.
	/// </summary>
	public bool endRoad;
	bool death;
	bool flying;
	bool rotate;
	bool specialPowers;
	float lastRunValue;
	bool cutScene;
	float _radius;

	/// <summary>
	/// Every read has side effects. It writes the RUN animator float, updates lastRunValue and
	/// starts or stops the run particles, so each read of Dir or MoveVector repeats them.
	/// </summary>
	public Vector2 Dir {
		get {
            // During a special power or a cut scene, it returns zero before any of those side
            // effects run.
            if(specialPowers || cutScene) return Vector2.zero;

            // In the boss arena RUN is the raw stick magnitude; elsewhere it is at least
            // minimumSpeed, so 0.05 becomes 0.2 with the default.
            if(SceneManager.GetActiveScene().buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss) {
				heroAnimator.SetFloat(RUN, moveJoystick.GetDirection().magnitude);
			} else {
				heroAnimator.SetFloat(RUN, Math.Max(moveJoystick.GetDirection().magnitude, minimumSpeed));
			}

			MoveCameraCheck(moveJoystick.GetDirection().magnitude);

			// Below magnitude 0.3 the run particles are stopped, but their GameObjects stay
			// active, unlike with Ending.
			if(moveJoystick.GetDirection().magnitude >= 0.3f) {
				robotParticle[0].Launch();
				float startSpeed = -(moveJoystick.GetDirection().magnitude * runParticleStartSpeed);
				robotParticle[0].particleSystems.ForEach(particle => particle.startSpeed = startSpeed);
			} else {
				robotParticle[0].particleSystems.ForEach(particle => particle.Stop());
			}

			// Flying is checked before death, so when both flags are set the robot still moves
			// straight ahead.
			if(flying) return new Vector2(0, 1);

			if(death) return new Vector2(0, 0);

			// Backward input is clamped while x passes through unchanged. For example, stick (0.7,
			// -0.5) gives (0.7, 0) in the arena and (0.7, 0.2) elsewhere with the default
			// minimumSpeed.
			if(SceneManager.GetActiveScene().buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss) {
				return new Vector2(moveJoystick.GetDirection().x, moveJoystick.GetDirection().y < 0 ? 0 : moveJoystick.GetDirection().y);
			} else {
				return new Vector2(moveJoystick.GetDirection().x, moveJoystick.GetDirection().y < minimumSpeed ? minimumSpeed : moveJoystick.GetDirection().y);
			}
		}
	}

	/// <summary>
	/// colisionCheck is created here, so code that reads it before Start finds null. The robot's
	/// landing, run-landing, power-punch-end and reset events are wired to the methods that clear
	/// the flags Trigger and FlyStart set.
	/// </summary>
	void Start(){
		colisionCheck = new Dictionary<Transform,MutantColision> ();
		heroAnimator.SetInteger(SWITCH_WEAPON, switchWeapon);
		SetSupportListener(primarySuport, DWEquipmentManager.firstSupportSlot);
		SetSupportListener(secondarySupport, DWEquipmentManager.secondSupportSlot);
		robotEvent.onFlyStart += FlyStart;
		robotEvent.onLanding += StopFly;
		robotEvent.onLandingRun += LandingRun;
		robotEvent.onComboready += FuryLoop;
		robotEvent.onReset += Respawn;
		robotEvent.onPowerPunchEnd += StopPowerPunch;
		// Resets the chest marker's yaw, which ChestRotate later keeps within ±45 degrees.
		marker.SetEulerY(0f);
	}

	/// <summary>
	/// Adds one click listener according to the support type assigned to the slot; each closure
	/// captures sType. Any type without a case adds no listener.
	/// </summary>
	void SetSupportListener(Button sButton, SupportType sType) {
		switch(sType) {
		// Grenade and Molotov are refused when there is not enough support or when any special
		// power is active; the defibrillator checks only the support amount.
		case SupportType.Grenade: {
			sButton.onClick.AddListener(() => {
					if(!DWSupportManager.HasEnoughSupport(sType)) return;
                    if(GameController.instance.specialPowers.IsAnySpecialPowerActive()) return;

                    weapon.TriggerRocket(); PlaySoundEvent(SupportType.Grenade); });
			break;
		}
		case SupportType.Molotov: {
			sButton.onClick.AddListener(() => {
					if(!DWSupportManager.HasEnoughSupport(sType)) return;
                    if(GameController.instance.specialPowers.IsAnySpecialPowerActive()) return;

                    weapon.TriggerWave(); PlaySoundEvent(SupportType.Molotov); });
			break;
		}
		case SupportType.Defibrilator: {
			sButton.onClick.AddListener(() => {
				if(!DWSupportManager.HasEnoughSupport(sType))return;

				GameController.instance.health.UseMedpack();
				PlaySoundEvent(SupportType.Defibrilator);
			});
			break;
		}
		}
	}

	/// <summary>
	/// Reads Dir once per physics step and yaws the player toward the stick, within ±45 degrees.
	/// </summary>
	void FixedUpdate(){
		_radius = 0;
		Vector2 dir = Dir;

		// Only a negative forward component resets the yaw to 0.
		if (dir.y < 0){
			player.SetLocalEulerY(0);
			return;
		}

		// Atan2(x, y) measures the angle from straight ahead. For example, (1, 1) gives 45, and
		// (1, 0.2) gives about 79, which is then clamped to 45.
		float angle = Mathf.Atan2(dir.x, dir.y) * Mathf.Rad2Deg;
		player.SetLocalEulerY(Mathf.Clamp(angle, -45, 45));
	}

	void Update(){
		// The shadow is hidden while dead or flying.
		if (death || flying) {
			shadow.SetActive (false);
		} else {
			shadow.SetActive (true);
		}

		// Death is handled on the first frame it is reported: Trigger(DEATH) sets death, the sound
		// plays and GameOver runs. Later frames return at the death check, which skips fire input
		// and the ammo alert until Respawn clears death.
		if (!GameController.instance.IsPlayerAlive () && !goodMode) {
			if (death)
				return;
			Trigger (DEATH);
			soundManager.PlayDeathSound ();
			GameController.instance.GameOver ();
			return;
		}

        // The fire buttons are polled every frame, so a weapon is triggered on each frame that
        // Press is true.
        if(primaryWepon.Press) weapon.TriggerPrimaryFire();
        if(secondaryWepon.Press) weapon.TriggerSecondaryFire();

		// The alert is requested on every frame where all four conditions hold: no basic ammo, no
		// infinite ammo, coins this run below the basic bullet price, and an empty equipped bullet
		// slot.
		if (PlayerInfo.GetAmmoAmount(BulletType.Basic, true) == 0 && !DWSupportManager.InfiniteAmmo()
			&& GameController.instance.coinsThisRun < DWShopInfo.bulletPriceNormal[BulletType.Basic] 
			&& PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, true) == 0) {
			alertNoAmmo.ShowText();
		}
	}

	/// <summary>
	/// Uses the world direction's x and z, so the angle is measured from +z; (1, 0, 1) gives 45,
	/// and anything wider is clamped to ±45.
	/// </summary>
	public void ChestRotate(Vector3 dir){
		float angle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
		marker.SetEulerY(Mathf.Clamp(angle, -45, 45));
	}

	IEnumerator RotateCoroutine(float angle){
		// The rotate flag makes a second start while a turn is running do nothing.
		if (!rotate) {
			rotate = true;
			float time = 0f;
			float progress = 0f;

			float previousAngle = marker.transform.eulerAngles.y;
			float targetAngle = marker.eulerAngles.y + angle;

			while ((progress = time / timeRotate) < 1) {
				float tweenAngle = Ease (previousAngle, marker.eulerAngles.y, progress);
				marker.SetLocalEulerY(tweenAngle);
				time += TimeManager.deltaTime * 6f;
				yield return null;
			}
			marker.SetEulerY(angle);
			rotate = false;
		}
	}

	/// <summary>
	/// A cosine ease-in-out over the shortest signed arc. Repeat maps the difference into [0, 360),
	/// and anything above 180 becomes negative, so going from 350 to 10 moves +20 rather than -340.
	/// Progress 0 returns start, 0.5 returns the halfway point and 1 returns start plus delta.
	/// </summary>
	float Ease(float start, float end, float progress) {
		float delta = Mathf.Repeat(end - start, 360);
		if(delta > 180) delta -= 360;
		return -delta / 2 * (Mathf.Cos(Mathf.PI * progress) - 1) + start;
	}

    public Dictionary<Transform,MutantColision> colisionCheck;

	/// <summary>
	/// Nothing happens without a camera animator or during a cut scene.
	/// </summary>
	public void MoveCameraCheck(float value){
		if (cameraAnimation == null || cutScene)
			return;

		// Rounds the stick magnitude to a whole number: 0.6 becomes 1, and 0.5 becomes 0 because
		// Mathf.RoundToInt rounds halves to even.
		int runValue = Mathf.RoundToInt(value);
		if (runValue != lastRunValue) {
			lastRunValue = runValue;
		}
	}

	public void CameraTurn(Direction direction){
	}

	/// <summary>
	/// Chooses a formula by the town's local yaw rounded to whole degrees, and sets y to 0. Yaws of
	/// 0 and 180 share one formula, 270 uses z, and every other value falls to the last branch,
	/// including 90, 45 and 359.6, which rounds to 360.
	/// </summary>
	public void GetMidlePoint(){
		double check = Math.Round (town.transform.localEulerAngles.y, 0);
		if (check == 0) {
			midlePoint.position = new Vector3 (town.InnerTown.position.x - character.position.x, 0, midlePoint.position.z);
		} else if(check == 180) {
			midlePoint.position = new Vector3 (town.InnerTown.position.x - character.position.x, 0, midlePoint.position.z);
		}else if(check == 270) {
			midlePoint.position = new Vector3 (town.InnerTown.position.z - midlePoint.position.z, 0, midlePoint.position.x);
		}else {
			midlePoint.position = new Vector3 (midlePoint.position.z, 0, town.InnerTown.position.x - character.position.x);
		}
	}

    /// <summary>
    /// While set, Trigger ignores every request; StartCutScene sets it and only EndCutScene clears
    /// it.
    /// </summary>
    [HideInInspector] public bool cutSceneStart = false;
    public bool mutantColision;
	/// <summary>
	/// Updates state flags for some names, then fires the trigger of the same name. POWERPUNCH,
	/// FURY, FLY and MOLOTOV set specialPowers, which freezes Dir until FlyStart, FuryStop,
	/// StopPowerPunch or Respawn clears it. Names without a branch, such as TAKE_HIT, only fire the
	/// trigger.
	/// </summary>
	public void Trigger(string triggerName){
        if(cutSceneStart) return;

		if (triggerName.Equals (DEATH)) {
			death = true;
		} else if (triggerName.Equals (POWERPUNCH)) {
			specialPowers = true;
			robotParticle [1].Launch ();
		} else if(triggerName.Equals(FURY)) {
			specialPowers = true;
			robotParticle [2].Launch ();
		} else if (triggerName.Equals (FURY_SHOT)) {
			robotParticle [2].Launch ();
		} else if (triggerName.Equals (FLY)) {
			specialPowers = true;
		}else if (triggerName.Equals (MOLOTOV)) {
			specialPowers = true;
		}

		heroAnimator.SetTrigger (triggerName);
	}

	/// <summary>
	/// Runs on the robot's fly-start event and swaps specialPowers for flying, so Dir resumes and
	/// returns straight ahead.
	/// </summary>
	public void FlyStart(){
		robotParticle [3].Launch ();
		onFly (4);
		specialPowers = false;
		flying = true;
	}

	/// <summary>
	/// Does not clear flying; LandingRun does that, so forced forward movement continues until the
	/// run-landing event.
	/// </summary>
	public void StopFly(){
		onFly (1);
		robotParticle [3].Ending ();
		GSTutorialController.instance.PlayTutorial (GSTutorialController.TutorialStep.ShowPortalEntrance, null);
	}

	/// <summary>
	/// FURY_END goes through Trigger, so during a cut scene the animator trigger is skipped, but
	/// the particles and the flag still reset.
	/// </summary>
	public void FuryStop(){
		robotParticle [2].Ending ();
		Trigger (FURY_END);
		specialPowers = false;
	}

	/// <summary>
	/// Switching the effect off and on restarts it even when it is already active.
	/// </summary>
	public void StartPowerPunch(){
		powerPunchParticle.gameObject.SetActive (false);
		powerPunchParticle.gameObject.SetActive (true);


		// Invoke finds the method by its name string six scaled seconds later, so renaming
		// TutorialMeteor silently stops the call.
		Invoke("TutorialMeteor", 6);
	}

	void TutorialMeteor() {
		GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickSupportMeteor, null);
	}

	public void StopPowerPunch(){
		specialPowers = false;
		robotParticle [1].Ending ();
	}

	public void LandingRun(){
		flying = false;
		onFly (1);
	}

	public void FuryLoop(){
		
	}

	/// <summary>
	/// The weapon's animation index is set before the trigger fires. A weapon type that
	/// GetAnimationIndex does not know throws before any trigger.
	/// </summary>
	public void PrimaryShot(WeaponType weaponType){
		heroAnimator.SetInteger (SWITCH_WEAPON, GetAnimationIndex(weaponType));
		heroAnimator.SetTrigger (PRIMARY_SHOT);
	}

	public void SecondaryShot(WeaponType weaponType){
		heroAnimator.SetInteger (SWITCH_WEAPON, GetAnimationIndex(weaponType));
		heroAnimator.SetTrigger (SECONDARY_SHOT);
	}

    /// <summary>
    /// Takes a raw animator index instead of a weapon type and always uses the secondary shot
    /// trigger.
    /// </summary>
    public void TriggerAnimation(int animationID) {
        heroAnimator.SetInteger(SWITCH_WEAPON, animationID);
        heroAnimator.SetTrigger(SECONDARY_SHOT);
    }

	/// <summary>
	/// Reset handler: clears every flag that blocks movement, including the shared
	/// ZombiMove.CUT_SCENE, resumes the game and fires RESPAWN straight on the animator, which
	/// bypasses Trigger's cutSceneStart check.
	/// </summary>
	public void Respawn(){
        death = false;
		cutScene = false;
		ZombiMove.CUT_SCENE = false;
		flying = false;
		specialPowers = false;
        GameController.instance.SetGameRunning(true);
        mutantColision = false;

        heroAnimator.SetTrigger (RESPAWN);
	}

	public void TakeHit(){
		
	}

	public bool isDeath{
		get{ return death; }
	}

	/// <summary>
	/// Pausing, cancelling flight and landing all run before the cutSceneStart check, so a repeated
	/// call repeats them but skips the rest. RESPAWN resets the pose, all particle effects end and
	/// RUN is zeroed. Deactivating this GameObject stops Update and FixedUpdate until EndCutScene
	/// reactivates it.
	/// </summary>
	public void StartCutScene(){
		GameController.instance.SetGameRunning(false);
		GameController.instance.GetRunTimer().Pause();
		GameController.instance.specialPowers.CancelFly();
		lastRunValue = 0;
		StopFly ();
		LandingRun ();
        if(cutSceneStart) return;

		heroAnimator.SetTrigger (RESPAWN);
		robotParticle.ForEach (part => 	part.Ending());
		heroAnimator.SetFloat (RUN, 0);
		cutSceneStart = true;
		cutScene = true;
		moveJoystick.gameObject.SetActive (false);

		gameObject.SetActive (false);
		ZombiMove.CUT_SCENE = true;
	}

	/// <summary>
	/// Respawn runs first because Trigger ignores calls while cutSceneStart is set; the flag is
	/// cleared further down.
	/// </summary>
	public void EndCutScene(){
        Respawn();

        GameController.instance.SetGameRunning(true);
        GameController.instance.GetRunTimer().Unpause();
        ZombiMove.CUT_SCENE = false;
		// Reactivation re-enables Update and FixedUpdate; Respawn has already cleared cutScene,
		// and it is set again here.
		gameObject.SetActive (true);
		moveJoystick.gameObject.SetActive (true);
		cutScene = false;
		cutSceneStart = false;
		// LandingRun and StopFly each raise onFly with 1 and leave flying cleared with the fly
		// particles ended.
		LandingRun ();
		StopFly ();
	}

	public bool IsCutsceneRunning(){
		return cutScene;
	}

	public Town Town{
		get{ return town; }
	}

	public Transform MidlePoint{
		get{ return midlePoint; }
	}


	public void CheckLive(){
	}

	public Transform PlayerTransform{
		get{ return player; }
	}

	public int NearZombiCount(){
		return nearZombi.Count;
	}

	public void CameraSetAnimator(Animator animator){
	}

	/// <summary>
	/// Tests each axis on its own: pos steps along x only and pos2 steps along z only, so a mutant
	/// at the side zeroes just x and the robot can still advance. For example, radius 1 and
	/// collisionRadius 0.5 block within 1.5 units. Entries with no ZombieAI or MutantAi movement
	/// are skipped.
	/// </summary>
	private Vector2 CheckPosition(Vector2 dir) {
		Vector3 pos = player.position + new Vector3(dir.x, 0, 0);
		Vector3 pos2 = player.position + new Vector3(0, 0, dir.y);

		for(int i = 0; i < ZombieSpawner.ZombiList.Count; i++) {
			ZombieAI z = ZombieSpawner.ZombiList[i].GetComponent<ZombieAI>();
			MutantAi m = ZombieSpawner.ZombiList[i].GetComponent<MutantAi>();

			GSMutantMovement mutantMovement = null;
			if(z != null) mutantMovement = z.mutantMovement;
			else if(m != null) mutantMovement = m.mutantMovement;
			if(mutantMovement == null) continue;

			float d = Vector3.Distance(pos, mutantMovement.transform.position);
			if(d <= radius + mutantMovement.collisionRadius) dir.x = 0;

			d = Vector3.Distance(pos2, mutantMovement.transform.position);
			if(d <= radius + mutantMovement.collisionRadius) dir.y = 0;
		}
		return dir;		
	}

	/// <summary>
	/// Flying or noclip skips the collision filter; every read calls Dir and repeats its side
	/// effects.
	/// </summary>
	public Vector2 MoveVector{
		get{
			if (flying)
				return Dir;
			if (noclip) {
				return Dir;
			}
			return CheckPosition (Dir);
		}
	}

	public bool SpecialPowers{
		get{ return specialPowers; }
	}


    #region Buttons

    /// <summary>
    /// Adds 10000 normal bullets and saves at once.
    /// </summary>
    public void AddBulletsNormal() {
        PlayerInfo.bulletsNormal += 10000;
        PlayerInfo.Save();
    }

    #endregion

    /// <summary>
    /// Maps weapon types to the SWITCH_WEAPON values 0, 1, 2, 4 and 5, and no type maps to 3. Any
    /// type not listed throws, so a new weapon type needs a case here.
    /// </summary>
    public static int GetAnimationIndex(WeaponType weapon)
    {
        switch (weapon)
        {
            case WeaponType.RadiatorBlaster:
            case WeaponType.ShieldBlaster:
            case WeaponType.Anvil:
            case WeaponType.PipeRhino:
            case WeaponType.HoriPlateGlory:
            case WeaponType.ShieldEdge:
                return 0;
           
            case WeaponType.DualLaser:
            case WeaponType.Blaster:
            case WeaponType.Bull:
            case WeaponType.PowerEdge:
            case WeaponType.HeavySnail:
            case WeaponType.Bison:
                return 1;

            case WeaponType.Laser:
            case WeaponType.MultiRayLaser:
            case WeaponType.Prawn:
                return 2;

            case WeaponType.TriLaser:
            case WeaponType.PipeNet:
                return 4;

            case WeaponType.Mosquito:
            case WeaponType.BladeRing:
            case WeaponType.Root:
            case WeaponType.Hornet:
                return 5;
        }
        throw new ArgumentException("Unsupported weapon type:\t" + weapon);
    }

    public void SpecialPowerButtonFlyClick() {
        // The button toggles: with flyReady at least 1 it activates flight, otherwise it forces a
        // landing.
        if(GameController.instance.specialPowers.flyReady >= 1) GameController.instance.specialPowers.ActivateFly();
        else GameController.instance.specialPowers.ForceLanding();
    }

    public void SpecialPowerButtonFuryclick() {
        GameController.instance.specialPowers.ActivateFury();
    }

    public void SpecialPowerbuttonPunchClick() {
        GameController.instance.specialPowers.ActivatePunch();
    }

    public void PauseRobotAnim() {
        // Speed 0 freezes the animator where it is, and UnpauseRobotAnim sets 1 whatever the speed
        // was before.
        heroAnimator.speed = 0;
    }

    public void UnpauseRobotAnim() {
        heroAnimator.speed = 1;
    }
    /// <summary>
    /// Sets minimumSpeed to 1, so Dir always runs full forward outside the boss arena. Noclip skips
    /// mutant blocking, goodMode skips death and timeScale 10 runs the game ten times faster.
    /// Nothing here undoes these changes.
    /// </summary>
    public void NoClipRun() {
        minimumSpeed = 1f;
        noclip = true;
        goodMode = true;
        Time.timeScale = 10;
    }
}
