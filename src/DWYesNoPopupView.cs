/*
 * Modal yes/no dialog: Show stores a callback, fills in the texts and activates the dialog; the
 * yes button reports true, and cancel or the hardware back key reports false.
 */
using System;
using UnityEngine;


public class DWYesNoPopupView : MonoBehaviour, IHardwareBackable {

    public TextMesh title;
    public TextMesh question;
    public TextMesh yes;
    public TextMesh no;

    private Action<bool> closeAction;

    void OnEnable()
    {
        // Registered only while active, so the back key cancels this dialog only while it is
        // shown.
        HardwareBackHandler.Register(this);
    }
    
    void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    public void HardwareBackAction()
    {
        CancelClick();
    }

    void CancelClick()
    {
        // The dialog is hidden and the callback cleared before it runs, so each Show gets exactly one
        // answer and the callback may Show again.
        gameObject.SetActive(false);
        var action = closeAction;
        closeAction = null;
        if (action != null)
        {
            action(false);
        }
    }

    void OkClick()
    {
        gameObject.SetActive(false);
        var action = closeAction;
        closeAction = null;
        if (action != null)
        {
            action(true);
        }
    }

    public void Show(Action<bool> onClose, string title = null, string question = null, string yesText = null, string noText = null) {
        closeAction = onClose;
        // Empty or null texts fall back: no title, the localised are-you-sure question, and the
        // localised yes and no labels.
        this.title.text = string.IsNullOrEmpty(title) ? string.Empty : title;
        this.question.text = string.IsNullOrEmpty(question) ? Lang.instance.areYouSure : question;
        this.yes.text = string.IsNullOrEmpty(yesText) ? Lang.instance.yes : yesText;
        this.no.text = string.IsNullOrEmpty(noText) ? Lang.instance.no : noText;
        gameObject.SetActive(true);
    }
}
