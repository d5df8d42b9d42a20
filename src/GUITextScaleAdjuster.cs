/*
 * Once at start, scales x by the screen aspect over 1.777, then removes this component.
 */
using UnityEngine;

public class GUITextScaleAdjuster : MonoBehaviour
{
    void Start()
    {
        Transform t = transform;
        Vector3 scale = t.localScale;
        scale.x = scale.x / 1.777f * Device.ScreenAspectRaw;
        t.localScale = scale;
        Destroy(this);
    }
}
