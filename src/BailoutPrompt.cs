/*
 * Offers a paid revive after a death. Play shows the prompt, and if the defibrillator count covers
 * the cost it starts a countdown by enabling the component so that Update runs. A click and a
 * timeout both end in the same order: stop the countdown, report the choice to the UIControl, then
 * hide the prompt and stop its looping audio.
 */
#pragma warning disable 0618
using UnityEngine;

public class BailoutPrompt : MonoBehaviour
{
    public UIControl control;
    public TextMesh promptDisplay;
    public TextMesh countDisplay, heartCountDisplay;
    public GameObject savePane;
    public Renderer countdownRend;

    float timeLeft;
    public float timeLeftMax = 6;

    void Awake()
    {
        // Stays disabled until Play starts a countdown, so Update does not tick while the prompt
        // is idle.
        this.enabled = false;
    }

    public void Play(int cost)
    {
        gameObject.SetActive(true);

        // If the cost is more than the player owns, the prompt is skipped and reported as ignored
        // at once.
        if(cost <= DWSupportManager.GetDefibrilatorAmount()) {
            if(heartCountDisplay != null) {
                heartCountDisplay.text = DWSupportManager.GetDefibrilatorAmount().ToString();
            }

            if(AudioControl.instance != null) {
                AudioControl.instance.dialog.PlayResurrect();
            }

            if(AudioControl.instance != null) {
                AudioControl.instance.StartBailoutPromptLoop();
            }

            savePane.SetActive(true);
            countDisplay.text = cost.ToString();
            timeLeft = timeLeftMax;
            this.enabled = true;
        } else {
            savePane.SetActive(false);
            BailoutIgnored();
        }
    }

    void Update()
    {
        timeLeft -= Time.deltaTime;

        if(timeLeft < 0) {
            timeLeft = 0;
            BailoutIgnored();
        }

        // Progress runs from 1 down to 0. With timeLeftMax 6, after 1.5 seconds it is 4.5 / 6 =
        // 0.75.
        countdownRend.material.SetFloat("_Progress", timeLeft / timeLeftMax);
    }

    public void Stop()
    {
        this.enabled = false;
        CancelInvoke();
    }

    public void Hide()
    {
        if(AudioControl.instance != null) {
            AudioControl.instance.StopBailoutPromptLoop();
        }

        gameObject.SetActive(false);
    }

    void BailoutClicked()
    {
        Stop();
        control.BailoutAccepted();
        Hide();
    }

    void BailoutIgnored()
    {
        Stop();
        control.BailoutIgnored();
        Hide();
    }
}
