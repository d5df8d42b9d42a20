using System;
using UnityEngine;

public class DWInfoPopupView : MonoBehaviour, IHardwareBackable
{
	public TextMesh title;
	public TextMesh message;
	public TextMesh button;

	Action closeCallback;

    void OnEnable()
    {
        HardwareBackHandler.Register(this);
    }

    void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    public void HardwareBackAction()
    {
        OkClick();
    }
	
	void OkClick()
	{
		gameObject.SetActive(false);

		// Cleared before it runs, so a later close without a new Show does not run the old callback.
		var callback = closeCallback;
		closeCallback = null;

		// The callback runs after the popup is hidden, so it may open another popup, this one too,
		// or close its caller.
		if(callback != null)
			callback();
	}

	public void Show(string title = null, string message = null, string buttonText = null, Action closeCallback = null)
	{
		this.closeCallback = closeCallback;

		this.title.text = string.IsNullOrEmpty(title) ? string.Empty : title;
		// An empty message falls back to the "are you sure" text.
		this.message.text = string.IsNullOrEmpty(message) ? Lang.instance.areYouSure : message;
		this.button.text = string.IsNullOrEmpty(buttonText) ? Lang.instance.ok : buttonText;

		gameObject.SetActive(true);
	}
}
