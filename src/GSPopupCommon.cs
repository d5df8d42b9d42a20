/*
 * Generic message popup: Show fills in the title, text and button label and keeps an optional
 * callback that OnClickOK runs once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPopupCommon : GSPopup
{
    public GameObject objectTitleFrame;
    public Text textTitle;
    public Text textContents;
    public Text textButtonOK;

    System.Action action;

    public void Show(string title, string message, string buttonText = null, System.Action closeCallback = null) {
        textTitle.text = title;
        textContents.text = message;
        textButtonOK.text = buttonText == null ? "OK" : buttonText;
        action = closeCallback;
        // The title frame is hidden when the title is null or empty.
        objectTitleFrame.SetActive(title != null && title.Length > 0);
    }

    public void OnClickOK() {
        if (action != null) {
            action();
        }
        action = null;
    }
}
