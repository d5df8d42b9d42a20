/*
 * Shows one chapter tile on the stage map. Setup reads the chapter's completion and lock state and
 * sets the lock, available and star images. OnClick then uses the lock image's visibility to pick
 * a locked popup, a no-ammo popup, or selection of the stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSMapChapterTile : MonoBehaviour{
	public int chapterId;
	public Text textLevelName;
	public Image imageLocked;
	public Image imageLevelIcon;
	public Image imageAvaiable;
	public Image[] imageStar;
	public Image[] imageStarFaded;
	bool isLevelLocked;

	// Use this for initialization
	void Start () {
		Setup();
	}

	public void Setup() {
		DWChapter chapter = DWChapters.GetChapterById(chapterId);
		if (chapter == null) {
			return;
		}

		bool isCompleted = chapter.isCompleted();
		bool isLocked = chapter.isLocked();
		isLevelLocked = chapter.isLevelLocked();

		if (textLevelName != null) {
			// The "00" format zero-pads, so chapterId 3 shows as STAGE 03.
			textLevelName.text = "STAGE " + chapterId.ToString("00");
		}
		
		if (imageLocked != null) {
			imageLocked.gameObject.SetActive(isLocked && !isCompleted);
		}
		
		if (!isLocked && imageAvaiable != null) {
			imageAvaiable.gameObject.SetActive(true);
		}
		
		int starsToShow = 0;
		// Every star image present is hidden first, then completed missions among the first three
		// are counted. The count lights stars from index 0 upward, so two completed missions light
		// stars 0 and 1, whichever missions they were.
		for (int i = 0; i < 3; i++) {
			if (imageStar.Length > i && imageStar[i] != null) {
				imageStar[i].gameObject.SetActive(false);
				int missionId = chapter.GetMissionID(i);
				
				if (!isLocked && DWMission.isMissionComplete(missionId)) {
					starsToShow += 1;
				}
			}
		}
		
		for (int i = 0; i < starsToShow; i++) {
			imageStar[i].gameObject.SetActive(true);
		}
		
		for (int i = 0; i < imageStarFaded.Length; i++) {
			imageStarFaded[i].gameObject.SetActive(!isLocked);
		}
	}

	public void OnClick() {
		// The lock image's active state, not the chapter data, decides whether the tile is locked.
		// isLevelLocked then chooses between the progression message and the player-level message.
		if (imageLocked != null && imageLocked.gameObject.activeInHierarchy && !isLevelLocked) {
			GSMenuManager.instance.popupsManager.ShowInfoPopup("LEVEL LOCKED", "Complete all tasks and reach the finish gate on previous stages.", "OK", null);
			return;
		} else if (imageLocked != null && imageLocked.gameObject.activeInHierarchy && isLevelLocked) {
			GSMenuManager.instance.popupsManager.ShowInfoPopup("LEVEL LOCKED", "Your level is too low to access this chapter", null, null);
			return;
		}

		// The popup's callback opens the equipment panel when the equipped bullet slot has no
		// ammo.
		if (PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, false) == 0) {
			GSMenuManager.instance.popupsManager.ShowInfoPopup(Lang.instance.no_ammo_txt, Lang.instance.cant_play_no_ammo, "OK", ShowPanelEquipment);
			return;
		}

		GSMenuManager.instance.SelectStage(chapterId);
		GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Main);
	}

	void ShowPanelEquipment() {
		GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.Equipment);
	}

	public bool GetIsLocked() {
		if (imageLocked == null) {
			return false;
		}

		return imageLocked.gameObject.activeInHierarchy;
	}
}
