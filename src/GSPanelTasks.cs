/*
 * Shows the selected chapter's three missions, its rewards and name, and whether its safe zone was
 * reached. Setup runs once from Start. When all three missions are done but the safe zone isn't
 * reached, Update swaps the two complete-level texts every second.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GSPanelTasks : MonoBehaviour
{
	public GSTask[] tasks;
	public Image[] imagesRewardIcons;
	public Text[] textsRewardAmounts;
	public Text stageNumber;
	public GameObject objectTickLevelCompleted;
	public GameObject textCompleteLevelRegular;
	public GameObject textCompleteLevelFlash;

	float flashTimer;
	bool flashCompleteLevelText;

	void Start ()
	{
		Setup();
	}

	void OnEnable()
	{

	}

	public void Setup()
	{
		DWChapter myChapter = DWChapters.selectedChapter;

		flashTimer = 0;
		flashCompleteLevelText = false;

		// With no chapter selected, the widgets are left as they are and the text stays steady.
		if(myChapter == null)
		{
			return;
		}

		int missionsCompleted = 0;
		for(int i=0; i<3; i++)
		{
			tasks[i].Setup(myChapter.GetMissionID(i));
			if(DWMission.isMissionComplete(myChapter.GetMissionID(i)))
			{
				missionsCompleted++;
			}
		}

		if((missionsCompleted >= 3) && (!myChapter.safeZoneReached()))
		{
			flashCompleteLevelText = true;
		}

		GSReward[] rewards = myChapter.GetReward();

		for(int i=0; i<imagesRewardIcons.Length; i++)
		{
			// Reward slots beyond the chapter's reward count are hidden.
			if(i >= rewards.Length)
			{
				imagesRewardIcons[i].gameObject.SetActive(false);
			}
			else
			{
				imagesRewardIcons[i].gameObject.SetActive(true);
				imagesRewardIcons[i].sprite = DWIconManager.instance.GetRewardIcon(rewards[i]);
				textsRewardAmounts[i].text = "" + rewards[i].amountOrId;
			}
		}

		stageNumber.text = myChapter.chapterName;

		objectTickLevelCompleted.SetActive(myChapter.safeZoneReached());
	}

	void Update ()
	{
		if(flashCompleteLevelText)
		{
			flashTimer += Time.deltaTime;
			if(flashTimer >= 1.0f)
			{
				// Subtracting keeps the leftover time, so a long frame doesn't delay the next
				// swap: 1.2 s carries 0.2 s over.
				flashTimer -= 1;
				textCompleteLevelRegular.SetActive(!textCompleteLevelRegular.activeSelf);
				textCompleteLevelFlash.SetActive(!textCompleteLevelFlash.activeSelf);
			}
		}
		else
		{
			// When not flashing, the regular text is forced on every frame.
			textCompleteLevelRegular.SetActive(true);
			textCompleteLevelFlash.SetActive(false);
		}
	}
}
