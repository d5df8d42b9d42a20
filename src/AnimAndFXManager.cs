/*
 * Turns game calls into Animator parameter changes on the robot and switches effect objects on and
 * off. The one instance registers itself in Awake, and the static methods reach it through that
 * field, so they need a scene whose instance has already woken. A throw takes two calls: one fires
 * the animation trigger and another shows its effect.
 */
using UnityEngine;

/// <summary>
/// The robot's animator parameters and the run's effects: support throws, powerup auras, level-up.
/// </summary>
public class AnimAndFXManager : MonoBehaviour {
	const string SPEED = "SPEED";
	const string SIDE_SPEED = "SIDE_SPEED";
	const string IDLE = "IDLE";
	const string EVADE_LEFT = "EVADE_LEFT";
	const string EVADE_RIGHT = "EVADE_RIGHT";
	const string GRENADE = "GRANAT";
	const string MOLOTOV = "MOLOTOV";

	/// <summary>
	/// SetPowerupFX switches every entry whose type matches, so several entries of one type switch
	/// together.
	/// </summary>
	[System.Serializable]
	public class PowerupFX {
		public PowerupType type;
		public GameObject effect;
	}

	public static AnimAndFXManager instance;

	public Animator robotAnimator;
	public GameObject grenadeFX;
	public GameObject molotovFX;
	public GameObject levelUpFX;
	public TextMesh levelUpText;
	public PowerupFX[] powerupFX;

	void Awake() {
		instance = this;
	}

	public void SetSpeed(int speed) {
		robotAnimator.SetInteger(SPEED, speed);
	}

	public void SetSideSpeed(float speed) {
		robotAnimator.SetFloat(SIDE_SPEED, speed);
	}

	public void SetIdle() {
		// SPEED goes to 0 along with the trigger so the run speed does not carry into the idle
		// state.
		robotAnimator.SetInteger(SPEED, 0);
		robotAnimator.SetTrigger(IDLE);
	}

	/// <summary>
	/// Back to the start pose with no effect showing.
	/// </summary>
	public void BruceReset() {
		SetIdle();
		SetSideSpeed(0);
		grenadeFX.SetActive(false);
		molotovFX.SetActive(false);
		foreach (PowerupFX fx in powerupFX)
			fx.effect.SetActive(false);
	}

	public void EvadeLeft() {
		robotAnimator.SetTrigger(EVADE_LEFT);
	}

	public void EvadeRight() {
		robotAnimator.SetTrigger(EVADE_RIGHT);
	}

	public void Grenade() {
		robotAnimator.SetTrigger(GRENADE);
	}

	public void GrenadeFX() {
		grenadeFX.SetActive(true);
	}

	public void Molotov() {
		robotAnimator.SetTrigger(MOLOTOV);
	}

	public void MolotovFX() {
		molotovFX.SetActive(true);
	}

	public static void StartPWUpFX(PowerupType type) {
		instance.SetPowerupFX(type, true);
	}

	public static void StopPWUpFX(PowerupType type) {
		instance.SetPowerupFX(type, false);
	}

	void SetPowerupFX(PowerupType type, bool on) {
		foreach (PowerupFX fx in powerupFX)
			if (fx.type == type)
				fx.effect.SetActive(on);
	}

	public static void LevelUpWithRewardFX(int level) {
		// For level 7 this writes "7" before the effect shows.
		instance.levelUpText.text = level.ToString();
		instance.levelUpFX.SetActive(true);
	}
}
