using UnityEngine.UI;
using UnityEngine;
/// <summary>
/// Component that shows the previously sent HP status, this only shows changes.
/// Attach this to a UI element with an image and a canvas to show the bar
/// in the proper place.
/// </summary>
public class HPbars : MonoBehaviour 
{
	///Bar must have:
	///#Fill method: horizontal
	///#Start point: left

	/// Image that will show the fill amount for the HP
	[SerializeField]
	private Image bar;
	public Image HpBar
	{
		get
		{
			return this.bar;
		}
	}
    Transform cameraTransform;
    private Canvas hpbarCanvas;

	private void Start()
    {
        // The bar faces the main camera's transform, captured once here; a camera swapped later is
        // not followed.
        cameraTransform = Camera.main.transform;
        hpbarCanvas = GetComponent<Canvas>();
	}
	
    private void Update()
    {
        
        // The bar and its canvas show only while HP is below full, so a full bar stays hidden.
        bar.gameObject.SetActive(bar.fillAmount < 1f);
       
        hpbarCanvas.enabled = bar.fillAmount < 1f;

		///This makes the HPbar to rotate and always face the viewer (player).
		///Because is used as world position object, rotation must be treated in
		///the way, since text doesn't reads properly if rotation is incorrect
        if(bar.fillAmount > 1f) return;
        transform.LookAt(cameraTransform);
    }
}
