/*
 * Bridges animation events on the robot to gameplay code: clips call these public methods, and
 * most of them raise a matching C# event that other scripts subscribe to. Awake stores the latest
 * component in the static instance, and footstep sounds are played here directly.
 */
using System.Collections.Generic;
using UnityEngine;

public class RobotEventAnimation : MonoBehaviour
{
    //static variable so it can another script can access it
    public static RobotEventAnimation instance;

    //delegate for keeping track of game events
    public delegate void OnFlyStart();
    public event OnFlyStart onFlyStart;

    public delegate void OnFlyLanding();
    public event OnFlyLanding onLanding;

    public delegate void OnLandingRun();
    public event OnLandingRun onLandingRun;

    public delegate void OnComboReady();
    public event OnComboReady onComboready;

    public delegate void OnReset();
    public event OnReset onReset;

    public delegate void OnPowerPunchEnd();
    public event OnPowerPunchEnd onPowerPunchEnd;

    public delegate void OnStepBack();
    public event OnStepBack onStepBack;

    public delegate void OnResumeMovement();
    public event OnResumeMovement onResumeMovement;

    [SerializeField] AudioSource audioSource;
    [SerializeField] List<AudioClip> stepClip;

    /// <summary>
    /// Scales the inspector volume once by the settings volume; for example 0.8 with sfx_volume 0.5
    /// becomes 0.4.
    /// </summary>
    void Awake()
    {
        instance = this;
        audioSource.volume *= DWSettings.sfx_volume;
    }

    //function called by animation events

    public void FlyStart()
    {
        // Events are raised directly, so a subscriber has to be attached before the animation
        // reaches this frame.
        onFlyStart();
    }
    public void Landing()
    {
        onLanding();
    }
    public void RunLanding()
    {
        onLandingRun();
    }
    public void ComboFuryReady()
    {
        onComboready();
    }

    /// <summary>
    /// Goes straight to PlayerControl instead of raising an event.
    /// </summary>
    public void FurryEnd()
    {
        PlayerControl.instance.StopPowerPunch();
    }

    /// <summary>
    /// Picks a clip index from 0 up to Count minus 1, so any clip in the list can play.
    /// </summary>
    public void RobotStep()
    {
        var rndGen = new System.Random();
        audioSource.PlayOneShot(stepClip[rndGen.Next(stepClip.Count)]);
    }

    public void PowerPunchEnd()
    {
        onPowerPunchEnd();
    }

    public void StepBack()
    {
        onStepBack();
    }

    public void ResumeMovement()
    {
        onResumeMovement();
    }
}
