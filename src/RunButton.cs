using UnityEngine;

/// <summary>
/// Only one finger can hold the run button at a time; the static id is shared by every instance and
/// -1 means no finger is held.
/// </summary>
public class RunButton: Touchable {
    static int fingerId = -1;
  
    public GameController control;
    public static void ForcedWalking()
    {
        // Clears the held finger without restoring speed; the next touch-down drops the touch-up
        // handler left subscribed before adding it again.
        fingerId = -1;
    }
    public override void OnTouchDown(Touch t) {
        if (fingerId == -1) {
            control.SetSpeed(2);
            fingerId = t.fingerId;
            STouchSCamController.touchUp -= TouchUpEventHandler;
            // Listens for the release anywhere on screen, so lifting the finger off the button
            // still ends the run.
            STouchSCamController.touchUp += TouchUpEventHandler;
        }
    }

    public override void OnTouchUp(Touch t) {
        if (t.fingerId == fingerId) {
            STouchSCamController.touchUp -= TouchUpEventHandler;
            control.SetSpeed(1);
            fingerId = -1;
        }
    }

    void TouchUpEventHandler(int upFingerId) {
        if (fingerId == upFingerId) {
            STouchSCamController.touchUp -= TouchUpEventHandler;
            control.SetSpeed(1);
            fingerId = -1;
        }
    }
}
