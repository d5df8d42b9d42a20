/*
 * Turns the Escape key into a click on this object's Button, except during a tutorial. While any
 * popup is visible, only handlers with priority 1 or more respond, and a missing Button makes the
 * key do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardwareBackButtonHandler : MonoBehaviour
{
    public int priority;
    Button assignedButton;

    // Use this for initialization
    void OnEnable()
    {
        assignedButton = gameObject.GetComponent<Button>();
        if (assignedButton == null)
        {
            return;

        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GSTutorialController.instance.IsTutorialInProgress()) {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape) && assignedButton != null)
        {
            if(GSMenuManager.instance.popupsManager.IsAnyPopupVisible() && priority < 1) {
                return;
            }
            assignedButton.onClick.Invoke();
        };
    }
}
