/*
 * Tracks three special powers, fly, fury and punch, each with a 0-to-1 charge, an active flag and
 * a countdown timer. ChargeSpecialPowers fills the inactive charges. An Activate method needs a
 * full charge and no other active power, then changes the multipliers, asks GameController to
 * recount and signals the weapon and PlayerControl. Update counts timers down only after
 * SetRunning(true) and calls the matching Deactivate when one expires. Setup resets everything and
 * stops the timers again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GSSpecialPowers : MonoBehaviour {
	public static float FLY_DURATION = 5.0f;
	public static float FLY_LANDING_TIME = 1.41f;
	public static float FURY_DURATION = 7.0f;
	public static float FURY_DELAY = 2.05f;
	public static float PUNCH_DURATION = 1.0f;
	/// <summary>
	/// Has no initializer, so it is 0 unless assigned; at 0, ActivatePunch blocks shooting for the
	/// full PUNCH_DURATION.
	/// </summary>
	public static float PUNCH_DELAY;
	public static float PUNCH_STUN_DURATION = 10f;

	public float flyReady;
	public float furyReady;
	public float punchReady;
	public bool flyActive;
	public bool furyActive;
	public bool punchActive;

	private float flyTimer;
	private float furyTimer;
	private float punchTimer;

	private bool canFlyBeStopped;

	private bool isGameRunning;

	public float damageReductionMultiplier;
	public float damageMultiplier;
	public float fireRateMultiplier;

	public AudioClip[] powersClips;
	
	AudioSource audioSource;

	// Use this for initialization
	void Start() {
		if(audioSource == null)
			audioSource = this.gameObject.AddComponent<AudioSource>();
		audioSource.volume *= DWSettings.sfx_volume;
	}

	// Update is called once per frame
	void Update() {

		// Runs before the running check, so tutorial steps refill charges even while the timers
		// are stopped.
		TutorialUpdateCheck();

		if(!isGameRunning)
			return;


		if(flyTimer > 0) {
			flyTimer -= Time.deltaTime;
			// Fly's charge drains while it runs at 1/FLY_DURATION per second, so a full bar
			// empties over the 5-second flight.
			flyReady -= Time.deltaTime / FLY_DURATION;
			if(flyReady < 0f)
				flyReady = 0f;
			if(flyTimer <= 0) {
				DeactivateFly();
			}
			// True only in the frame the timer crosses FLY_LANDING_TIME. For example, 1.45 minus
			// 0.05 gives 1.40, and 1.40 + 0.05 > 1.41, so FLY_END fires once and early landing is
			// no longer allowed.
			if(flyTimer + Time.deltaTime > FLY_LANDING_TIME && flyTimer <= FLY_LANDING_TIME) {
				PlayerControl.instance.Trigger("FLY_END");
				canFlyBeStopped = false;
			}
		}
		if(furyTimer > 0) {
			furyTimer -= Time.deltaTime;
			if(furyTimer <= 0) {
				DeactivateFury();
			}
		}
		if(punchTimer > 0) {
			punchTimer -= Time.deltaTime;
			if(punchTimer <= 0) {
				DeactivatePunch();
			}
		}
	}

	/*****************************************************************************************/
	/****************************** GENERAL ******************************/
	public void Setup() {
		Reset();
	}

	private void Reset() {
		flyReady = 0;
		furyReady = 0;
		punchReady = 0;

		flyActive = false;
		furyActive = false;
		punchActive = false;

		flyTimer = 0;
		furyTimer = 0;
		punchTimer = 0;

		isGameRunning = false;

		damageReductionMultiplier = 1;
		damageMultiplier = 1;
		fireRateMultiplier = 1;

		canFlyBeStopped = false;
	}

	/// <summary>
	/// Each call adds a fixed step to every inactive charge, capped at 1: fly fills in 25 calls,
	/// fury in 100 and punch in about 30. Nothing charges during the tutorial.
	/// </summary>
	public void ChargeSpecialPowers() {
		if(GSTutorialController.instance.IsTutorialInProgress())
			return;
		if(!flyActive)
			flyReady += 0.04f;

		if(!furyActive)
			furyReady += 0.01f;

        if (!punchActive)
			punchReady += 0.0333333350f;

		if(flyReady > 1)
			flyReady = 1;
		if(furyReady > 1)
			furyReady = 1;
		if(punchReady > 1)
			punchReady = 1;
	}

	public void SetFlyProgress(float value) {
		flyReady = Mathf.Clamp01(value);
	}
	public void SetFuryProgress(float value) {
		furyReady = Mathf.Clamp01(value);
	}
	public void SetPunchProgress(float value) {
		punchReady = Mathf.Clamp01(value);
	}

	/*****************************************************************************************/
	/****************************** FLY ******************************/
	public bool IsAnySpecialPowerActive() {
		return (flyActive || furyActive || punchActive);
	}

	/// <summary>
	/// Unlike fury and punch, fly keeps its charge; Update drains it, and ForceLanding reads it to
	/// tell how far the flight has gone.
	/// </summary>
	public bool ActivateFly() {
		if(IsAnySpecialPowerActive()) {
			return false;
		}
		if(flyReady < 1) {
			return false;
		}
		flyTimer = FLY_DURATION;
		GameController.instance.weapon.BlockShooting(FLY_DURATION);
		damageReductionMultiplier = 0;
		GameController.instance.RecountGameParameters();
		StartCoroutine(PlaySoundWithDelay(0, 0f, 1.2f));
		PlayerControl.instance.Trigger("COMBO_FLY");

		flyActive = true;
		canFlyBeStopped = true;
		return true;
	}

	public void DeactivateFly() {
		damageReductionMultiplier = 1;
		GameController.instance.RecountGameParameters();
		flyActive = false;
		GameController.instance.health.Invulnerability(1);
		GameController.instance.weapon.UnblockShootingNow();
	}

	/// <summary>
	/// Ends fly at once, unblocking shooting with the time left and zeroing flyTimer so that Update
	/// never calls DeactivateFly afterwards.
	/// </summary>
	public void CancelFly() {
		GameController.instance.weapon.UnblockShooting(flyTimer);
		flyTimer = 0;
		damageReductionMultiplier = 1;
		GameController.instance.RecountGameParameters();
		flyActive = false;
		GameController.instance.health.Invulnerability(1);
	}

	/// <summary>
	/// Cuts the flight short by setting the timer just above FLY_LANDING_TIME, so an upcoming
	/// Update crosses it and fires FLY_END. It is refused once landing has begun, and during the
	/// first half-second, while the charge, draining 0.2 per second from 1, is still above 0.9.
	/// </summary>
	public void ForceLanding() {
		if(!canFlyBeStopped) {
			return;
		}
		if(flyReady > 0.9f) {
			return;
		}
		flyTimer = FLY_LANDING_TIME + 0.01f;
		canFlyBeStopped = false;
	}

	/*****************************************************************************************/
	/****************************** FURY ******************************/
	public bool ActivateFury() {
		if(IsAnySpecialPowerActive()) {
			return false;
		}
		if(furyReady < 1) {
			return false;
		}
		furyReady = 0;
		furyTimer = FURY_DURATION;
		damageReductionMultiplier = 0;
		damageMultiplier = 2;
		fireRateMultiplier = 1.5f;
		GameController.instance.RecountGameParameters();
		GameController.instance.weapon.ActivateFury(FURY_DURATION, FURY_DELAY);
		StartCoroutine(PlaySoundWithDelay(1, 0f, 1f));
		PlayerControl.instance.Trigger("COMBO_FURY");

		furyActive = true;
		return true;
	}

	public void DeactivateFury() {
		damageReductionMultiplier = 1;
		damageMultiplier = 1;
		fireRateMultiplier = 1;
		GameController.instance.RecountGameParameters();
		PlayerControl.instance.FuryStop();
		furyActive = false;
		GameController.instance.health.Invulnerability(1);
	}

	/*****************************************************************************************/
	/****************************** PUNCH ******************************/
	public bool ActivatePunch() {
		if(IsAnySpecialPowerActive()) {
			return false;
		}
		if(punchReady < 1) {
			return false;
		}
		punchReady = 0;
		punchTimer = PUNCH_DURATION;
		GameController.instance.RecountGameParameters();

		GameController.instance.weapon.BlockShooting(PUNCH_DURATION - PUNCH_DELAY);
		GameController.instance.weapon.ActivatePunch(PUNCH_DELAY, PUNCH_STUN_DURATION);
		

		PlayerControl.instance.StartPowerPunch();

		punchActive = true;
		return true;
	}

	public void DeactivatePunch() {
		damageReductionMultiplier = 1;
		GameController.instance.RecountGameParameters();
		punchActive = false;
		GameController.instance.health.Invulnerability(1);
	}

	/*****************************************************************************************/
	/****************************** OTHER ******************************/
	public void SetRunning(bool running) {
		this.isGameRunning = running;
	}

	/// <summary>
	/// Pitch is set before the wait; powerType indexes powersClips, with 0 used for fly and 1 for
	/// fury.
	/// </summary>
	IEnumerator PlaySoundWithDelay(int powerType, float delay, float pitch) {
		audioSource.pitch = pitch;
		yield return new WaitForSeconds(delay);
		audioSource.clip = powersClips[powerType];
		audioSource.Play();
	}

	/// <summary>
	/// During the matching tutorial step the charge is held full until that power activates.
	/// </summary>
	private void TutorialUpdateCheck() {
		if(!GSTutorialController.instance.IsTutorialInProgress())
			return;

		if(GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickSpecialPowerFly && !flyActive)
			flyReady = 1;
		if(GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickSpecialPowerFury && !furyActive)
			furyReady = 1;
		if(GSTutorialController.instance.GetCurrentStep() == GSTutorialController.TutorialStep.ClickSpecialPowerStun && !punchActive)
			punchReady = 1;
	}
}
