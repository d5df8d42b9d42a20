/*
 * On every enable, hides each active direct child for hideDuration seconds, 0.1 by default, then
 * shows it again; inactive children stay as they are.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideForTime : MonoBehaviour
{
    public float hideDuration = .1f;

    void OnEnable()
    {
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            StartCoroutine(HideForDuration(child.gameObject));
        }
    }

    IEnumerator HideForDuration(GameObject gameObj)
    {
        if (gameObj.activeSelf)
        {
            gameObj.SetActive(false);
            // Scaled time: with timeScale 0 the children stay hidden.
            yield return new WaitForSeconds(hideDuration);
            gameObj.SetActive(true);
        }

        yield return null;
    }
}
