/*
 * Shows one mission's description, skip price, progress text and progress bar, and lets the player
 * complete it early with skulls. A skip from the menu rechecks chapter rewards. A skip in game
 * also marks the mission on the GameOverPane and asks the pane to check all missions.
 */
using UnityEngine;

public sealed class DWMissionView : MonoBehaviour
{

    public GameOverPane controller;
    public GameObject doneGO;
    public GameObject skipGO;
    public Renderer bgRenderer;
    public TextMesh taskDescription;
    public TextMesh amountDone;
    public TextMesh finishNowPrice;

    private int thisMissionID;
    private DWMission thisMission;
    private bool ingame;
    /// <summary>
    /// Spends skipPrice skulls, and nothing changes if that fails. On success SetComplete saves,
    /// the view is rebuilt, and a chapter finished by this mission pays out through
    /// CheckStageRewards.
    /// </summary>
    private void UnlockTaskClick()
    {
        ingame = false;
        if (PlayerInfo.TryToSpendSkulls(thisMission.skipPrice))
        {

            thisMission.SetComplete();
            this.Init(thisMissionID);

            DWMenuController.instance.CheckStageRewards();
        }
    }

    private void UnlockTaskIngame()
    {
        ingame = true;

        if (PlayerInfo.TryToSpendSkulls(thisMission.skipPrice))
        {
            thisMission.SetComplete();
            this.Init(thisMissionID);
            this.controller.SetMissionComplete(missionNumber);
            skipGO.SetActive(false);
            doneGO.SetActive(true);
            this.controller.CheckIfMissionsComplete();
        }
        else
        {
        }
    }

    public int missionNumber;

    public void Init(int missionID)
    {
        if (!ingame)
        {
            this.thisMissionID = missionID;
            this.thisMission = DWMission.GetMissionByID(missionID);
        }
        else
        {
            this.thisMissionID = missionID;
            this.thisMission = DWMission.GetMissionByID(missionID);
        }

        taskDescription.text = this.thisMission.description;
        if (DWMission.isMissionComplete(thisMissionID))
        {
            finishNowPrice.text = Lang.instance.skip + " " + this.thisMission.skipPrice;
            skipGO.SetActive(false);
            doneGO.SetActive(true);
        }
        else
        {
            finishNowPrice.text = Lang.instance.skip + " " + this.thisMission.skipPrice;
            skipGO.SetActive(true);
            doneGO.SetActive(false);
        }
        amountDone.text = thisMission.GetProgressText();
        // Renderer.material gives this renderer its own material instance, so the 0-to-1 progress
        // value affects only this view.
        bgRenderer.material.SetFloat("_Progress", thisMission.GetProgress());
    }



    public void SetIngame(bool _ingame) { this.ingame = _ingame; }
}
