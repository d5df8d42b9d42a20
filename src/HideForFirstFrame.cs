/*
 * On every enable, hides each active direct child for one frame, then shows it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HideForFirstFrame : MonoBehaviour
{
    void OnEnable()
    {
        // GetComponentInChildren<Transform>() finds this object's own Transform, and enumerating a
        // Transform yields its direct children.
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            StartCoroutine(HideForOneFrame(child.gameObject));
        }
    }

    IEnumerator HideForOneFrame(GameObject gameObj)
    {
        if (gameObj.activeSelf)
        {
            gameObj.SetActive(false);
            yield return null;
            gameObj.SetActive(true);
        }

        yield return null;
    }
}
