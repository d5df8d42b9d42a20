/*
 * Adds up elapsed street time only while enabled, since enabling is what drives Update. Restart
 * zeroes the time and starts it, RestartPaused zeroes it and leaves it stopped, and TimedOut stops
 * it before reporting StreetTimeout to GameController.
 */
using UnityEngine;


public class StreetCompletionTimer : MonoBehaviour
{
    private GameController control;

    private float currentTime;

    public void Init(GameController control)
    {
        this.control = control;
        enabled = false;
    }

    public void Restart()
    {
        currentTime = 0f;
        enabled = true;
    }

    public void RestartPaused() {
        currentTime = 0f;
        enabled = false;
    }
    
    private void Update()
    {
        currentTime += TimeManager.deltaTime;
    }

    public void TimedOut()
    {
        enabled = false;
        control.StreetTimeout();
    }


    public void Pause()
    {
        enabled = false;
    }
    
    public void Unpause()
    {
        enabled = true;
    }
    
    public void Stop()
    {
        enabled = false;
    }
}
