/*
 * Tracks one finger on a shop touch area. On release it measures the horizontal travel as a
 * fraction of screen width against a 5% threshold in each direction.
 */
using UnityEngine;

public class DWShopClothingSwipe : Touchable
{
    /// <summary>
    /// -1 means no finger is tracked, and other fingers are ignored until the tracked one lifts.
    /// </summary>
    int fingerId = -1;
    const float MIN_DISTANCE = 0.05f;

    Vector2 startPos;

    public override void OnTouchDown(Touch t)
    {
        if (fingerId != -1) return;
        fingerId = t.fingerId;
        startPos = t.position;
    }

    public override void OnTouchUp(Touch t)
    {
        if (t.fingerId != fingerId) return;
        fingerId = -1;

        float deltaX = t.position.x - startPos.x;
        deltaX /= Screen.width;
        if (deltaX < -MIN_DISTANCE)
        {
        }
        else if (deltaX > MIN_DISTANCE)
        {
        }
    }
}
