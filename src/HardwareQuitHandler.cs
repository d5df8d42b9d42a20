/*
 * On Escape, outside a tutorial, asks through a yes/no popup whether to quit and calls
 * Application.Quit on yes; priority below 1 defers to any visible popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class HardwareQuitHandler : MonoBehaviour
{
    public int priority;


    // Update is called once per frame
    void Update()
    {
        if (GSTutorialController.instance.IsTutorialInProgress()) {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (GSMenuManager.instance.popupsManager.IsAnyPopupVisible() && priority < 1) {
                return;
            }
            GSMenuManager.instance.popupsManager.ShowYesNoPopup(QuitPopupAction, string.Empty, "Are you sure you want to exit the game?", "YES", "NO");
        };
    }

    void QuitPopupAction(bool quit) {
        if (quit) {
            Application.Quit();
        }
    }
}
