/*
 * Shows one mission row. Setup loads the mission by id and fills its name, skip price, progress
 * text and bar, showing the skip button only while the mission is incomplete. OnClickSkip spends
 * the skip price, completes the mission and has the menu check stage rewards. It then reruns Setup
 * to refresh the row.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GSTask : MonoBehaviour
{
    public Text textTaskName;
    public Text textTaskProgress;
    public Image imageProgressBar;
    public Text textTaskSkipPrice;
    public GameObject buttonSkip;

    private int missionId;
    private DWMission mission;

    // Use this for initialization
    void Start() {}

    public void Setup(int missionId) {
        this.missionId = missionId;
        mission = DWMission.GetMissionByID(missionId);
        textTaskName.text = mission.description;
        // Price text is set in both branches; only the skip button's visibility differs.
        if (DWMission.isMissionComplete(missionId)) {
            textTaskSkipPrice.text = string.Empty + mission.skipPrice;
            buttonSkip.SetActive(false);
        } else {
            textTaskSkipPrice.text = string.Empty + mission.skipPrice;
            buttonSkip.SetActive(true);
        }
        textTaskProgress.text = mission.GetProgressText();
        imageProgressBar.fillAmount = mission.GetProgress();
    }

    public void OnClickSkip() {
        if (PlayerInfo.TryToSpendSkulls(mission.skipPrice)) {
            mission.SetComplete();
            GSMenuManager.instance.CheckStageRewards();
            Setup(missionId);
        }
    }
}
