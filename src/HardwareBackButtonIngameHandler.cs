/*
 * Turns the Escape key into a click on this object's Button with no popup or priority check; only
 * a running tutorial or a missing Button blocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardwareBackButtonIngameHandler : MonoBehaviour
{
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
            assignedButton.onClick.Invoke();
        };
    }
}
