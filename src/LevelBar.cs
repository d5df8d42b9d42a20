/*
 * Level bar whose Init forwards a fixed progress of 0.5 to SetLevelProgress.
 */
using UnityEngine;

public class LevelBar : MonoBehaviour
{
    Vector3 initialScale;
    Vector3 currentScale;

    bool initialized;

    public void Init()
    {
        SetLevelProgress(0.5f);
    }

    public void SetLevelProgress(float progress)
    {

    }
}
