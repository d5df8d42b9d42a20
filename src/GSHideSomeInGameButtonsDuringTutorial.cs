/*
 * Hides in-game controls while the tutorial is in progress and brings them back as its steps
 * advance. Start hides them. Each frame, Update compares GSTutorialController's current step with
 * the last one seen and re-enables buttons whose threshold has been passed. When the tutorial
 * turns active again, Update reapplies slightly earlier thresholds. All comparisons rely on
 * TutorialStep values being ordered like the tutorial itself. This component only ever hides the
 * pause, back and secondary support buttons.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GSHideSomeInGameButtonsDuringTutorial : MonoBehaviour
{
    public GameObject specialPowerFlyButton;
    public GameObject specialPowerFuryButton;
    public GameObject specialPowerPunchButton;
    public GameObject supportPrimaryButton;
    public GameObject supportSecondaryButton;
    public GameObject pauseButton;
    public GameObject backButton;
    public GameObject againButton;
    public GameObject joystick;
    
    private GSTutorialController.TutorialStep currentStep;
    private bool tutorialActive;

    private void Start()
    {
        if (GSTutorialController.instance.IsTutorialInProgress())
        {
            specialPowerFlyButton.SetActive(false);
            specialPowerFuryButton.SetActive(false);
            specialPowerPunchButton.SetActive(false);
            supportPrimaryButton.SetActive(false);
            supportSecondaryButton.SetActive(false);
            pauseButton.SetActive(false);
            backButton.SetActive(false);
            joystick.SetActive(false);
        }

        // Both fields start at values that make the first Update react: any later step, or an
        // active tutorial, counts as a change.
        this.currentStep = GSTutorialController.TutorialStep.ClickStart;
        this.tutorialActive = false;

    }

    private void Update()
    {
        // currentStep only moves forward, so this block runs once for each newly reached step.
        if (GSTutorialController.instance.GetCurrentStep() > this.currentStep)
        {
            this.currentStep = GSTutorialController.instance.GetCurrentStep();
            if (this.currentStep >= GSTutorialController.TutorialStep.S1Wait)
            {
                joystick.SetActive(true);
            }
            if(this.currentStep > GSTutorialController.TutorialStep.ClickSpecialPowerPunch)
                specialPowerFlyButton.SetActive(true);
            if(this.currentStep > GSTutorialController.TutorialStep.ClickOpenCrate)
                specialPowerFuryButton.SetActive(true);
            if(this.currentStep > GSTutorialController.TutorialStep.ClickMuteAudio)
                specialPowerPunchButton.SetActive(true);
            if(this.currentStep >= GSTutorialController.TutorialStep.ClickBackToLevel)
                supportPrimaryButton.SetActive(true);
            if(this.currentStep > GSTutorialController.TutorialStep.ClickOpenCrate)
                joystick.SetActive(true);
        }

        // Runs only when the active flag flips. Buttons are re-shown only on the switch to active,
        // not when the tutorial becomes inactive.
        if (GSTutorialController.instance.IsTutorialActive() != this.tutorialActive)
        {
            this.tutorialActive = GSTutorialController.instance.IsTutorialActive();
            if (tutorialActive)
            {
                if(this.currentStep >= GSTutorialController.TutorialStep.ClickSpecialPowerPunch)
                    specialPowerFlyButton.SetActive(true);
                if(this.currentStep >= GSTutorialController.TutorialStep.ClickOpenCrate)
                    specialPowerFuryButton.SetActive(true);
                if(this.currentStep >= GSTutorialController.TutorialStep.ClickMuteAudio)
                    specialPowerPunchButton.SetActive(true);
                if(this.currentStep > GSTutorialController.TutorialStep.ClickMuteAudio)
                    supportPrimaryButton.SetActive(true);
                // At this step the joystick is hidden and its stick recentred, so no direction
                // from an earlier drag remains.
                if (this.currentStep == GSTutorialController.TutorialStep.ClickSpecialPowerFury)
                {
                    joystick.SetActive(false);
                    joystick.GetComponent<GSJoystick>().ResetStickPosition();
                }
            }
        }

        // This is checked every frame after the blocks above, so in the Boss_Prefab scene the fly
        // button stays hidden even after a step enables it. During the tutorial, the primary
        // support button stays hidden there too.
        if (SceneManager.GetActiveScene().name == "Boss_Prefab" && GSTutorialController.instance.IsTutorialInProgress())
        {
            supportPrimaryButton.SetActive(false);
            specialPowerFlyButton.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "Boss_Prefab")
        {
            specialPowerFlyButton.SetActive(false);
        }
        
        // The retry button stays hidden for as long as the tutorial is in progress.
        if (GSTutorialController.instance.IsTutorialInProgress())
            againButton.SetActive(false);
    }
}
