/*
 * Static iTween helpers: move and scale over 10 seconds, and an image fade that hands its
 * hashtable to iTween.ValueTo on the image's object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ITwenMenager
{
    public static float alphaFadeSeconds = 0.1f;

    public static void GoToLocation(GameObject gameObject, Vector3 moveTo)
    {
         iTween.MoveTo(gameObject, moveTo, 10);
    }
    public static void GoToScale(GameObject gameObject, Vector3 scaleTo)
    {
        iTween.ScaleTo(gameObject, scaleTo, 10);
    }
    public static void FadeOut(Image image, Color color, Hashtable hash)
    {
        iTween.ValueTo(image.gameObject,hash);
    }
    public static void FadeOut(CanvasGroup canvas)
    {
    }

    /// <summary>
    /// Each frame moves alpha toward the target by a fraction clamped to 0–1. With alphaFadeSeconds
    /// 0.1, 0.05 seconds elapsed and a 0.016 frame, that fraction is 0.05 / 0.1 × 0.016 = 0.008.
    /// The loop ends only when alpha equals the target exactly.
    /// </summary>
    static IEnumerator alphaFade(float alpha, CanvasGroup cg)
    {
        float start = Time.time;

        while(cg.alpha != alpha) {
            float elapsed = Time.time - start; // Elapsed time since the start of the fade
            float normalisedTime = Mathf.Clamp(elapsed / alphaFadeSeconds * Time.deltaTime, 0f, 1f);
            cg.alpha = Mathf.Lerp(cg.alpha, alpha, normalisedTime);
            yield return 0; // Suspend execution until the next frame
        }

        yield return true; // Indicate that the fade has completed
    }

}
