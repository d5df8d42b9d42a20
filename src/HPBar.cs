/*
 * World-space health bar that scales a child along x to the health fraction and turns to face the
 * camera each frame. It hides at start, and each SetHP call shows it again for HPIndicator's
 * visibility window.
 */
using UnityEngine;

public class HPBar : HPIndicator
{
    public Transform hpBarNormalizedParent;
    private Vector3 scaleTmp;
    protected Quaternion targetRotation;
    private Transform transformCache;

    public override void SetHP(float hpLevel)
    {
		Activate();
        // Negative health gives an empty bar; values above 1 are not clamped and scale past 1.
        hpLevel = Mathf.Max(0, hpLevel);
        scaleTmp = hpBarNormalizedParent.localScale;
        scaleTmp.x = hpLevel;
        hpBarNormalizedParent.localScale = scaleTmp;
    }

    protected override void Start()
    
	{
		Deactivate();

        transformCache = transform;
        // Replaces any inspector-assigned camera, so GameController.instance must exist when the
        // bar starts.
        playerCamera = GameController.instance.mainCamera.transform;
		targetRotation = Quaternion.LookRotation(transform.position - playerCamera.position);
    }

    protected override void UpdateAttitude()
    {
        // Points the bar's forward axis along the camera-to-bar direction, keeping it square to
        // the view.
        targetRotation = Quaternion.LookRotation(transform.position - playerCamera.position);
        transformCache.rotation = targetRotation;
    }



}
