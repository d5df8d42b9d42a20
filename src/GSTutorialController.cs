using UnityEngine;

/// <summary>
/// Leads the player through the first run and the menu one step at a time. A step plays only when
/// it is the current one: its hint shows and, with a target, a copy of the target is put over the
/// dimmed screen; tapping the copy presses the target and finishes the step. A step without a
/// target finishes on the next tap. The step reached is saved, so every step plays once.
/// </summary>
public class GSTutorialController : MonoBehaviour
{
	/// <summary>
	/// In the order the game walks them, as the callers compare steps with &lt; and &gt;.
	/// </summary>
	public enum TutorialStep
	{
		ClickStart, S1Wait, ShowJoystick, ClickMuteAudio, ClickSpecialPowerStun, ClickSupportMeteor,
		ClickSpecialPowerPunch, ClickSpecialPowerFly, ShowPortalEntrance, ClickOpenCrate, ClickSpecialPowerFury,
		ClickBackToLevel, ClickHideFirstCompleted, ClickHideSecondCompleted, ClickUpgradeFirstWeapon,
		ClickFinishUpgrading, ClickAmmoPanel, ClickBuyAmmoCoins, ClickClaimCrystals, ClickConfirmChestPurchase,
		END
	}

	const string STEP_KEY = "tutorialStep";
	/// <summary>
	/// Steps no caller plays: each is played here once it is the current one and the scene's
	/// target for it is shown.
	/// </summary>
	static readonly TutorialStep[] ownSteps = { TutorialStep.S1Wait, TutorialStep.ClickMuteAudio, TutorialStep.ClickSpecialPowerPunch,
		TutorialStep.ClickOpenCrate, TutorialStep.ClickBackToLevel, TutorialStep.ClickAmmoPanel };

	public static GSTutorialController instance;

	/// <summary>
	/// Indexed by step: the hint shown with it, and the target pressed through it when its caller
	/// names none.
	/// </summary>
	public GameObject[] stepHints;
	public GameObject[] stepTargets;
	/// <summary>
	/// Dims the screen; the copy of the target is put in it.
	/// </summary>
	public GameObject overlay;

	TutorialStep currentStep;
	bool active;
	int playedFrame;
	GameObject objectCopy;

	void Awake() {
		instance = this;
		currentStep = (TutorialStep)PlayerPrefs.GetInt(STEP_KEY, 0);
	}

	void Update() {
		if (!active && System.Array.IndexOf(ownSteps, currentStep) >= 0 && At(stepTargets, currentStep) != null && At(stepTargets, currentStep).activeInHierarchy) {
			PlayTutorial(currentStep);
		}
		if (active && objectCopy == null && Time.frameCount > playedFrame && Input.GetMouseButtonDown(0)) {
			FinishTutorialStep(currentStep);
		}
	}

	public static bool IsTutorialFinished() {
		return PlayerPrefs.GetInt(STEP_KEY, 0) >= (int)TutorialStep.END;
	}

	public TutorialStep GetCurrentStep() {
		return currentStep;
	}

	public bool IsTutorialInProgress() {
		return currentStep < TutorialStep.END;
	}

	public bool IsTutorialActive() {
		return active;
	}

	public GameObject GetObjectCopy() {
		return objectCopy;
	}

	/// <summary>
	/// Requests for any other step, or while a step shows, are ignored, so callers may ask again.
	/// </summary>
	public void PlayTutorial(TutorialStep step, GameObject target = null) {
		if (step != currentStep || active) {
			return;
		}
		active = true;
		playedFrame = Time.frameCount;
		AnalyticsManager.LogAnalyticsActionTutorialStep(step.ToString());
		overlay.SetActive(true);
		if (At(stepHints, step) != null) {
			At(stepHints, step).SetActive(true);
		}
		if (target == null) {
			target = At(stepTargets, step);
		}
		if (target != null) {
			UnityEngine.UI.Button original = target.GetComponent<UnityEngine.UI.Button>();
			objectCopy = Instantiate(target, overlay.transform, true);
			objectCopy.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
				original.onClick.Invoke();
				FinishTutorialStep(step);
			});
		}
	}

	public void FinishTutorialStep(TutorialStep step) {
		if (step != currentStep) {
			return;
		}
		if (At(stepHints, step) != null) {
			At(stepHints, step).SetActive(false);
		}
		if (objectCopy != null) {
			Destroy(objectCopy);
		}
		objectCopy = null;
		overlay.SetActive(false);
		active = false;
		currentStep = step + 1;
		PlayerPrefs.SetInt(STEP_KEY, (int)currentStep);
		PlayerPrefs.Save();
	}

	static GameObject At(GameObject[] list, TutorialStep step) {
		return (int)step < list.Length ? list[(int)step] : null;
	}
}
