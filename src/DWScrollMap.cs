/*
 * Turns horizontal mouse drags on the map into scroll calls on storyModePane, smoothing the speed
 * with a running average and letting the map coast to a stop after release. All input is ignored
 * during the menu walkthrough tutorial.
 */
using System.Collections;
using UnityEngine;

public class DWScrollMap : MonoBehaviour
{
    public DWStoryModePane storyModePane;

    Vector3 startPos;
    float averagedSpeed;

    void OnMouseDown()
    {
        if (TutorialManager.currentState != TutorialState.MenuWalkthrough)
        {
            averagedSpeed = 0;
            // Stops any coasting SlowDown, so a new press halts the map at once.
            StopAllCoroutines();
            startPos = Input.mousePosition;
        }
    }

    void OnMouseUp()
    {
        if (TutorialManager.currentState != TutorialState.MenuWalkthrough)
        {
            StartCoroutine(SlowDown());
            AudioControl.instance.MapSwipe();
        }
    }


    void OnMouseDrag()
    {
        if (TutorialManager.currentState != TutorialState.MenuWalkthrough)
        {
            Vector3 delta = Input.mousePosition - startPos;
            startPos = Input.mousePosition;

            float speed = delta.x / Screen.width;
            // This is an exponential average measured in screen widths per frame. From rest, a
            // 0.1-width drag gives 0.01875, which is scrolled as 0.075.
            averagedSpeed = 0.8125f * averagedSpeed + 0.1875f * speed;
            storyModePane.Scroll(4 * averagedSpeed);
        }
    }

    IEnumerator SlowDown()
    {
        while (Mathf.Abs(averagedSpeed) > 0.001f)
        {
            // Speed decays 6.25% per frame. A speed of 0.01875 falls below the 0.001 cutoff after
            // about 46 frames.
            averagedSpeed *= 0.9375f;
            storyModePane.Scroll(4 * averagedSpeed);
            yield return null;
        }
    }
}
