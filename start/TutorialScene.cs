// The tutorial's part of the Menu, Game and arena scenes: the targets GSTutorialController presses
// through its hints, and the run's buttons hidden while the tutorial runs.
using UnityEngine;
using Step = GSTutorialController.TutorialStep;

public static partial class Scenes
{
    /// <summary>
    /// The scene's target for each step named: the button pressed through the hint when the step's
    /// caller names none; a null target is the hint's own button, for a step that only tells.
    /// </summary>
    static void Tutorial(Component ui, params (Step step, GameObject target)[] targets)
    {
        var next = ButtonOn(ui, "ButtonTutorialNext", () => { }).gameObject;
        var tutorial = Object.FindObjectOfType<GSTutorialController>();
        tutorial.stepTargets = new GameObject[(int)Step.END];
        foreach (var (step, target) in targets)
            tutorial.stepTargets[(int)step] = target ?? next;
    }

    /// <summary>The power and support buttons by the robot's field names, the joystick, and the pause and again buttons where the scene has them.</summary>
    static void HideDuringTutorial(Component ui, GameObject stick, GameObject pause = null, GameObject again = null)
    {
        var hide = Put<GSHideSomeInGameButtonsDuringTutorial>("HideDuringTutorial", ui.transform);
        Set(hide, "specialPowerFlyButton specialPowerFuryButton specialPowerPunchButton supportPrimaryButton supportSecondaryButton joystick pauseButton againButton",
            GameObject.Find("flyButton"), GameObject.Find("furryButton"), GameObject.Find("powerpunchButon"), GameObject.Find("primarySuport"),
            GameObject.Find("secondarySupport"), stick, pause, again);
    }
}
