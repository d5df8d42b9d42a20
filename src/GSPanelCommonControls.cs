/*
 * Holds controls shared across menu panels: the back button, the special offers button and back
 * navigation. Whether special offers shows comes from a per-panel table that InitIfNeeded builds
 * lazily. SetSpecialOffersButtonVisibilityForPanel calls it first, so no separate init call is
 * needed. GoBack reads the active panel and the chosen chapter from GSMenuManager to pick where to
 * go.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPanelCommonControls : MonoBehaviour
{
    public GameObject objectButtonBack;
    public GameObject objectButtonFreeGold;
    public GameObject objectAdditionalButtons;
    public GameObject objectButtonSpecialOffers;

    /// <summary>
    /// Indexed by the numeric MenuPanelType value; true shows the special offers button on that
    /// panel.
    /// </summary>
    bool[] buttonSpecialOffersEnabled;

    bool initialized = false;

    public void InitIfNeeded()
    {
        // The table is built once per instance; later calls return at once.
        if(initialized)
            return;

        initialized = true;

        // Room for values 0 to 13; panels not listed below keep the default false, which hides the
        // button.
        buttonSpecialOffersEnabled = new bool[14];
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Main] = true;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.GameMode] = true;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Map] = true;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.FreeGold] = false;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Shop] = false;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Equipment] = false;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Chests] = false;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Achievements] = true;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Settings] = false;
        buttonSpecialOffersEnabled[(int)GSMenuManager.MenuPanelType.Statistics] = false;
    }

    public void SetButtonBackActive(bool value)
    {
        objectButtonBack.SetActive(value);
    }

    public void SetSpecialOffersButtonVisibilityForPanel(GSMenuManager.MenuPanelType type)
    {
        InitIfNeeded();

        objectButtonSpecialOffers.SetActive(buttonSpecialOffersEnabled[(int)type]);
    }

    /// <summary>
    /// Back goes Map to GameMode, Main with a chosen chapter to Map, and anything else to Main.
    /// </summary>
    public void GoBack()
    {
        // MAP
        if (GSMenuManager.instance.GetActivePanel() == GSMenuManager.MenuPanelType.Map)
        {
            GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.GameMode);
        }
        // STAGE LIST
        else if (GSMenuManager.instance.GetActivePanel() == GSMenuManager.MenuPanelType.Main &&
            GSMenuManager.instance.GetChosenChapter() != -1)
        {
            // Clearing the stage first means Main shows no stage tasks when it is opened again.
            GSMenuManager.instance.ClearSelectedStage();
            GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Map);
        }
        // HOME
        else
        {
            // Also taken from Main when no chapter is chosen (-1), which simply shows Main again.
            GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Main);
        }
    }
}
