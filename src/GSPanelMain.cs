/*
 * Home panel showing energy and player level, refreshed on Start and on each enable, with a Play
 * button that starts the chosen chapter or else opens game mode selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPanelMain : MonoBehaviour
{
    public Text textLevelCounter;
    public Text textEnergyCounter;
    public GameObject[] energyMeterDots;

    void Start()
    {
        Refresh();
    }

    void OnEnable()
    {
        Refresh();

        if(GSMenuManager.instance != null)
        {
            GSMenuManager.instance.Refresh();
            GSMenuManager.instance.RefreshAlerts();
        }

        Options.CallEvents();
    }

    void Refresh()
    {
        textEnergyCounter.text = "" + DWEnergyManager.energy + "/" + DWEnergyManager.maxEnergy;

        // Dot i is lit when i is below energy; energy 3 lights dots 0, 1 and 2.
        for (int i = 0; i < energyMeterDots.Length; ++i)
            energyMeterDots[i].SetActive(i < DWEnergyManager.energy);

        textLevelCounter.text = "" + PlayerInfo.Level;
    }

    public void OnClickPlay()
    {
        // -1 means no chapter is chosen.
        if (GSMenuManager.instance.GetChosenChapter() != -1)
            GSMenuManager.instance.PlayGame();
        else
            GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.GameMode);
    }
}
