/*
 * Menu pane for one chapter that shows its three missions, its lock state, its two rewards and
 * their claim status. Play is allowed only when no lock is shown and one unit of energy can be
 * spent. Setup reads the chapter from DWMenuController.selectedStage, so that must be set before
 * Show. A skull unlock reruns Setup to refresh the whole pane.
 */
using UnityEngine;

public sealed class DWStagePane : DWMenuPane
{
    public DWMissionView[] missions;

    public GameObject levelLockGO;
    public GameObject previousIncompleteLockGO;
    public TextMesh unlockPriceLevelLock;
    public TextMesh unlockPriceOtherLock;
    public Transform lockLevelSkull;
    public Transform lockOtherSkull;
    public GameObject bottomMenu;
    
    public SpriteRenderer reward1;
    public SpriteRenderer reward2;
    public TextMesh reward1name;
    public TextMesh reward2name;
    public TextMesh reward1amount;
    public TextMesh reward2amount;
    public GameObject rewardsClaimedObj;

    public GameObject safeZoneReached;

    public TextMesh chapterName;
    public GameObject FX;

    private DWChapter selectedChapter;

    public override void HardwareBackAction()
    {
        DWMenuController.instance.BackAction(this);
    }

    public override void Show()
    {
        base.Show();
        DWMenuController.instance.SetPlayAction(PlayAction.StartGame);
        Setup();
    }

    void PlayClick()
    {
        // The lock objects' visibility, as Setup left it, serves as the lock state, so energy is
        // never spent on a locked chapter.
        if (levelLockGO.activeSelf || previousIncompleteLockGO.activeSelf)
        {
            return;
        }

        // If no energy can be spent, the popup is shown and the pane stays open; otherwise the
        // pane hides before play starts.
        if (!DWEnergyManager.TryUseEnergy(1))
        {
            DWMenuController.ShowNoEnergyPopup();
            return;
        }

        Hide();
        DWMenuController.instance.Play(this, PlayAction.StartGame);
    }

    void EquipmentClick()
    {
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.equipment);
    }

    void ShopClick()
    {
        DWMenuController.instance.SwitchPane(this, DWMenuController.instance.shop);
    }

    void Setup()
    {
        DWMenuController.HideMap();

        selectedChapter = DWChapters.GetChapterById(DWMenuController.instance.selectedStage);
        // prevChapterID may name no chapter, leaving previousChapter null; then only the selected
        // chapter's own lock is checked.
        DWChapter previousChapter = DWChapters.GetChapterById(selectedChapter.prevChapterID);

        chapterName.text = selectedChapter.chapterName;

        // This assumes missions holds at least three views and the chapter has three mission ids.
        missions[0].Init(selectedChapter.GetMissionID(0));
        missions[1].Init(selectedChapter.GetMissionID(1));
        missions[2].Init(selectedChapter.GetMissionID(2));

        bool unLocked = false;
        // Cases are checked in order. If the previous chapter's safe zone is unreached, the other
        // lock shows a message and no skull price. A chapter that is locked but not level-locked
        // shows the other lock with its skull price. A level-locked chapter shows the level lock
        // with its price. Only the unlocked case sets unLocked, which shows the bottom menu.
        if ((previousChapter != null) && !previousChapter.safeZoneReached())
        {
            unlockPriceOtherLock.text = Lang.instance.reach_safe_zone_previous;
            levelLockGO.SetActive(false);
            previousIncompleteLockGO.SetActive(true);
            lockOtherSkull.gameObject.SetActive(false);
        }         
        else
        {
            if (selectedChapter.isLocked() && !selectedChapter.isLevelLocked())
            {
                levelLockGO.SetActive(false);
                previousIncompleteLockGO.SetActive(true);
                unlockPriceOtherLock.text = string.Format(Lang.instance.unlockStagePrice, selectedChapter.unlockPrice);
                lockOtherSkull.gameObject.SetActive(true);
                UnityEngine.Vector3 tmp = lockOtherSkull.localPosition;
                // Places the skull icon to the right of the price text: the text's world width is
                // divided by 0.003703704 and 20 is added. For example, a width of 0.5 gives about
                // 135 + 20 = 155 in local x.
                tmp.x = unlockPriceOtherLock.GetComponent<Renderer>().bounds.size.x / 0.003703704f + 20;
                lockOtherSkull.localPosition = tmp;
            }
            else if (selectedChapter.isLevelLocked())
            {
                levelLockGO.SetActive(true);
                previousIncompleteLockGO.SetActive(false);
                unlockPriceLevelLock.text = string.Format(Lang.instance.unlockStagePrice, selectedChapter.unlockPrice);
                UnityEngine.Vector3 tmp = lockLevelSkull.localPosition;
                tmp.x = unlockPriceLevelLock.GetComponent<Renderer>().bounds.size.x / 0.003703704f + 20;
                lockLevelSkull.localPosition = tmp;
            }
            else
            {
                levelLockGO.SetActive(false);
                previousIncompleteLockGO.SetActive(false);
                unLocked = true;
            }
        }     

        bottomMenu.SetActive(unLocked);

        // GetReward must return at least two rewards. Each reward type's int value indexes the
        // Lang name and format arrays, so those arrays must cover every GSRewardType that appears
        // here.
        GSReward reward1 = selectedChapter.GetReward()[0];
        GSReward reward2 = selectedChapter.GetReward()[1];
        this.reward1.sprite = DWIconManager.instance.GetRewardIcon(reward1);
        this.reward2.sprite = DWIconManager.instance.GetRewardIcon(reward2);
        reward1name.text = Lang.instance.rewardNames[(int)reward1.rewardType];
        reward2name.text = Lang.instance.rewardNames[(int)reward2.rewardType];
        reward1amount.text = string.Format(Lang.instance.rewardAmountFormat[(int)reward1.rewardType], selectedChapter.GetReward()[0].amountOrId);
        reward2amount.text = string.Format(Lang.instance.rewardAmountFormat[(int)reward2.rewardType], selectedChapter.GetReward()[1].amountOrId);
        rewardsClaimedObj.SetActive(selectedChapter.isRewardClaimed());
        safeZoneReached.SetActive(selectedChapter.safeZoneReached());

        if (FX)
        {
            if (DWChapters.IsSpecialChapter(selectedChapter.ID))
                FX.SetActive(true);
            else
                FX.SetActive(false);
        }
    }

    void LevelUnlockClick()
    {
        DWChapter previousChapter = DWChapters.GetChapterById(selectedChapter.prevChapterID);
        // This repeats Setup's previous-chapter check, so skulls cannot be spent while that lock
        // is shown.
        if ((previousChapter != null) && !previousChapter.safeZoneReached())
        {
            return;
        }

        // On success the chapter is unlocked and Setup redraws the locks and bottom menu; if the
        // spend fails, nothing changes here.
        if (PlayerInfo.TryToSpendSkulls(selectedChapter.unlockPrice))
        {
            selectedChapter.LevelUnlock();
            Setup();
        }
    }
}
