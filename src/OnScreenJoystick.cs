/*
 * A virtual joystick driven by touch. It subscribes to Touchable.touchDelegate, and while
 * StartController has activated it, a touch that begins on the left half of the screen, away from
 * any Touchable, places the joystick there and claims that finger. Moving that finger steers
 * GameController.instance.cap sideways and chooses a speed from the vertical pull. Ending the
 * touch, or calling StopController, fades the UI out, zeroes the side speed and resets the speed
 * to 1. Pulls are measured in screen heights, and TutorialMoveWait lets a coroutine wait for the
 * first touch.
 */
using UnityEngine;
using System.Collections;

public class OnScreenJoystick : MonoBehaviour
{
    public GameObject joyRoot;
    public Transform joyPadTr;

    // singleton
    public static OnScreenJoystick instance;

    public float sensitivitySlow = 1f;
    public float sensitivityFast = 10f;
    public float screenFractionLimit = 0.5f; // screensize that maps to max "pull" range on joystick

    private int lastSpeed;
    private bool controllerActive;
    private Vector2 startPos = -Vector2.one;
    private int fingerId = -1;
    private Vector3 joyPadTrLocalPosCache;
    private Vector3 joyRootLocalPosCache;
    private bool tutorialMoved;


    private void Awake()
    {
        instance = this;
        // Removing before adding keeps the handler from being subscribed twice if Awake runs
        // again.
        Touchable.touchDelegate -= TouchEventHandler;
        Touchable.touchDelegate += TouchEventHandler;
       iTween.Init(joyRoot);
    }

    void Start()
    {
        // Makes the joystick fully transparent before activating it, so it stays invisible until a
        // touch fades it in.
        iTween.FadeTo(joyRoot, iTween.Hash("alpha", 0, "time", 0.01f));
        joyRoot.SetActive(true);
    }

    void OnDestroy()
    {
        Touchable.touchDelegate -= TouchEventHandler;
    }

    public void StartController()
    {
        controllerActive = true;
    }

    public void StopController()
    {
        controllerActive = false;

        instance.fingerId = -1;
        StartCoroutine(FadeOutUI());
        AnimAndFXManager.instance.SetSideSpeed(0);
        GameController.instance.SetSpeed(1);
        fingerId = -1; 
        joyPadTr.localPosition = Vector3.zero;
    }

    public IEnumerator TutorialMoveWait()
    {
        while (!tutorialMoved)
            yield return null;
    }

    void TouchEventHandler(Touch t, Touchable touchedObj)
    {
        if (!controllerActive || !GameController.instance || !GameController.instance.canStart) return;
        if (touchedObj != null)
            return;

        // Once a finger is claimed, touches from any other finger are ignored.
        if ((fingerId != -1) && t.fingerId != fingerId)
            return;

        switch (t.phase)
        {
            case TouchPhase.Began:
                if (t.position.x > Screen.width/2)
                    return;
                tutorialMoved = true;
                StartCoroutine(FadeInUI());
                joyRootLocalPosCache.z = 1;
                // Maps the touch from pixels to -1..1 vertically and to -aspect..aspect
                // horizontally; on 1920x1080, a touch at (480, 540) gives y = 0 and x = -0.5 *
                // 1.78, about -0.89.
                joyRootLocalPosCache.y = 2 * t.position.y / Screen.height - 1;
                joyRootLocalPosCache.x = (2 * t.position.x / Screen.width - 1) * Screen.width / Screen.height;

                joyRoot.transform.localPosition = joyRootLocalPosCache;

                fingerId = t.fingerId;
                // Stored in screen heights, so later pulls are measured in the same units.
                startPos = t.position / (float)Screen.height;
                // -1 matches no real speed, so the first real speed chosen is always applied.
                lastSpeed = -1;
                break;

            case TouchPhase.Canceled:
            case TouchPhase.Ended:
                if (t.fingerId != fingerId)
                    return;

                StartCoroutine(FadeOutUI());
                AnimAndFXManager.instance.SetSideSpeed(0);
                GameController.instance.SetSpeed(1);
                fingerId = -1;

                joyPadTr.localPosition = Vector3.zero;
                break;

            case TouchPhase.Moved:
            case TouchPhase.Stationary:
                if (t.fingerId != fingerId)
                    return;
                // Sideways pull is clamped to plus or minus screenFractionLimit, while vertical
                // pull is left unclamped for the speed thresholds.
                float xPull = Mathf.Clamp(t.position.x / Screen.height - startPos.x, -screenFractionLimit, screenFractionLimit);
                float yPull = t.position.y / Screen.height - startPos.y;

                // Scales the pad offset so a pull of screenFractionLimit reaches 1, then caps its
                // length at 1.
                joyPadTrLocalPosCache = (Vector3)((t.position / (float)Screen.height - startPos) / screenFractionLimit);
                if (joyPadTrLocalPosCache.magnitude > 1)
                    joyPadTrLocalPosCache.Normalize();
                joyPadTr.localPosition = joyPadTrLocalPosCache;

                //speed control
                int newSpeed; // 1=slow 2=normal 3=fast

                // A pull between -0.05 and 0.055, or exactly 0.5, matches no branch and keeps the
                // previous speed: 0.3 gives 2, 0.6 gives 3, and -0.1 gives 1.
                newSpeed = lastSpeed;
                if (yPull > 0.055f && yPull < 0.5f)
                {
                    newSpeed = 2;
                }
                else if (yPull > 0.5f)
                {
                    newSpeed = 3;
                }
                else if (yPull < -0.05f)
                {
                    newSpeed = 1;
                }

                // Speeds 2 and 3 steer with sensitivityFast; speed 1 and the initial -1 use
                // sensitivitySlow.
                GameController.instance.cap.ChangePositionBy2(xPull * (newSpeed > 1 ? sensitivityFast : sensitivitySlow));
                // SetSpeed is called only when the speed changes, not on every move.
                if (lastSpeed != newSpeed)
                {
                    GameController.instance.SetSpeed(newSpeed);
                    lastSpeed = newSpeed;
                }
                break;
        }
    }

    IEnumerator FadeOutUI()
    {
        // Stops the opposing tween and waits a frame before starting, so the two fades never run
        // together; the names must match those used in FadeInUI.
        iTween.StopByName("fadein");
        yield return null;
        // Waits one second, then fades out over one second.
        iTween.FadeTo(joyRoot, iTween.Hash("name", "fadeout", "alpha", 0, "delay", 1f, "time", 1, "easetype", iTween.EaseType.easeInQuad));
    }

    IEnumerator FadeInUI()
    {
        iTween.StopByName("fadeout");
        yield return null;
        iTween.FadeTo(joyRoot, iTween.Hash("name", "fadein", "alpha", 1, "time", 0.2f, "easeType", iTween.EaseType.easeInQuad));
    }

}
