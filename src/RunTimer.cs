/*
 * Tracks run time for GameController while enabled. In normal mode it counts up from 0, fires
 * one-shot events keyed by whole seconds and calls MinutePassed every 60 seconds. In try mode it
 * counts down from 30 and calls TimeOver at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RunTimer : MonoBehaviour
{
    private GameController control;

    public float time;
    private float minuteTimer;

    private Dictionary<int, Action> timerEvents = new Dictionary<int, Action>();

    public void Init(GameController control)
    {
        this.control = control;
        enabled = false;
    }

    public void Run()
    {
        if(!TryModeInfo.tryModeActive){
            enabled = true;
            time = 0f;
        }else{
            enabled = true;
            time = 30f;
        }
    }

    public void Stop()
    {
        enabled = false;
    }


    public void Pause() { enabled = false; }
    public void Unpause() { enabled = true; }

    /// <summary>
    /// Actions registered for the same second are chained into one delegate.
    /// </summary>
    public void AddEvent(int time, Action ev) {
        if(timerEvents.ContainsKey(time)) {
            timerEvents[time] += ev;
        } else {
            timerEvents[time] = ev;
        }
    }

    private void Update()
    {   
        if(!TryModeInfo.tryModeActive) {
            time += TimeManager.deltaTime;

            // minuteTimer starts at 0, so the first counted frame reports a minute and then resets
            // the timer to 60.
            if((minuteTimer -= TimeManager.deltaTime) <= 0f)
            {
                control.MinutePassed();
                minuteTimer = 60f;
            }

            // Because TimeManager.deltaTime is capped at 0.2, no whole second can be skipped. An
            // event fires once and is then removed, and keys added for seconds already passed
            // never fire.
            int curTime = (int)time;
            if(timerEvents.ContainsKey(curTime) && timerEvents[curTime] != null) {
                timerEvents[curTime]();
                timerEvents.Remove(curTime);
            }

            UIControl.instance.UpdateTime(GameController.instance.timelimit > 0f ? GameController.instance.timelimit - time : time);
        }else{
             time -= TimeManager.deltaTime;
            
            // Clamping to exactly 0 is what lets the equality check below detect the end.
            if(time < 0f){
                time = 0f;
            }
            UIControl.instance.UpdateTime(GameController.instance.timelimit > 0f ? GameController.instance.timelimit - time : time); 
            if(time == 0f){
                GameController.instance.TimeOver();
                
            }
        }
    }

    public float GetTime() {
        return time;
    }

    public float GetMinuteTimer() {
        return minuteTimer;
    }
}
