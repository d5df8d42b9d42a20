/*
 * Publishes static per-frame timing: deltaTime comes from smoothDeltaTime, time grows while a game
 * is playing, and runningTime grows only when the game is also unpaused.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour
{
    public static float deltaTime;
    const float maxFrameTime = 0.2f;
    public static float timeScale;

    public static float time;
    public static float runningTime;

    public static float animationTimeScale = 1f;

    // Update is called once per frame
    void Update()
    {
        if(GameController.instance && GameController.instance.IsPlaying())
        {
            time += Time.deltaTime;
            if(!GameController.instance.gamePaused)
            {
                runningTime += Time.deltaTime;
            }
        }

        deltaTime = Time.smoothDeltaTime;

        // The cap keeps one long frame from making gameplay jump; 0.5 becomes 0.2.
        if (deltaTime > maxFrameTime)
            deltaTime = maxFrameTime;
    }
}
