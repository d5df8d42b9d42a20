/*
 * At start, keeps the current scale as the shown scale and collapses the object to zero scale.
 */
using UnityEngine;

public class ScaleToUtils : MoveToUtils
{
    Vector3 scaleStart = Vector3.zero;
    Vector3 scaleShow;

    // Use this for initialization
    void Start()
    {
        scaleShow = transform.localScale;
        transform.localScale = Vector3.zero;
    }
    public override void Show()
    {
       
    }
}
