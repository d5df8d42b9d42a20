/*
 * Shows end-of-run results: four counters roll up from zero, gathered loot box types are laid out
 * in a centered row, and a localized label and a button group are picked from the game mode and
 * the outcome. Outside survival, try mode and chapter 61441, Next opens a missions page that
 * reloads each mission's progress and completion flags. CheckIfMissionsComplete then swaps the
 * usual buttons for a collect-award button when all three missions are done on a won run. The
 * static isBlocking flag stays raised after Show only in try mode, and OnDisable resets the pages
 * for the next Show.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverPane : MonoBehaviour
{
    public TextUpCounter coinsCounter, specialCoinsCounter, distanceCounter, zombiesCounter;
    public GameObject normalButtons, tryModeButtons;
    public GameObject resultMain, resultMissions;
    public LootBoxDisplay[] lootBoxes;
    public TextMesh[] currentMissions;
    public Renderer[] missionsProgBar;
    public TextMesh[] missionsDescription;
    public TextMesh[] progressDone;
    public TextMesh[] finishPrices;
    public GameObject[] finishNow;
    public GameObject[] goodJob;

    public GameObject prevButton;
    public GameObject nextButton;
    public GameObject collectAwardButton;

    public GameObject finishLabel;

    bool _won;
    int _zombies;
    bool[] isMissionComplete = new bool[3];

    public static bool isBlocking;

    const float boxWidth = .125f;
    int boxTypeAmount;

    public void Show(int coins, int specialCoins, int distance, int points, int zombies, bool won)
    {
        resultMain.SetActive(true);

        // Chapter 61441 is the chapter that StartTutorialRun in TutorialManager selects. The
        // missions page needs at least three DWMissionView children.
        if(!GameController.instance.survivalMode && !TryModeInfo.tryModeActive && DWChapters.selectedChapter.ID != 61441) {           
            DWChapter selChap = DWChapters.selectedChapter;
            DWMissionView[] missions = resultMissions.GetComponentsInChildren<DWMissionView>();
            for(int i = 0; i < 3; i++) {                
                missions[i].SetIngame(true);
                missions[i].Init(selChap.GetMissionID(i));
            }
            nextButton.SetActive(true);
        } else if(GameController.instance.survivalMode) {
            normalButtons.SetActive(true);
        } else if(TryModeInfo.tryModeActive || PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot) == 0 || (DWChapters.selectedChapter != null && DWChapters.selectedChapter.ID == 61441) || !DWEnergyManager.CanUseEnergy(1)) {
            tryModeButtons.SetActive(true);
        }

        gameObject.SetActive(true);
        _won = won;
        _zombies = zombies;

        isBlocking = true;
        coinsCounter.Play(0, coins, 0.6f);
        specialCoinsCounter.Play(0, specialCoins, 0.6f);
        distanceCounter.Play(0, distance, 0.6f);
        zombiesCounter.Play(0, zombies, 0.6f);

        LootBoxesDisplay();

        // In try mode the missions page cannot be reached, and isBlocking stays true until
        // something else clears it, as AnimateBack does at its end.
        if(TryModeInfo.tryModeActive) {
            nextButton.SetActive(false);
        } else {
            isBlocking = false;
        }

        // A loss before time runs out shows GameOver, any time-over shows TimeOver, and a win
        // within the time keeps the label's current text.
        if(!_won && !GameController.instance.IsTimeOver()) {
            GetLocalizedString gls = finishLabel.GetComponent<GetLocalizedString>();
            gls.text = LocalizedString.GameOver;
            finishLabel.GetComponent<TextMesh>().text = gls.text.ToString();
        } else if(GameController.instance.IsTimeOver()) {
            GetLocalizedString gls = finishLabel.GetComponent<GetLocalizedString>();
            gls.text = LocalizedString.TimeOver;
            finishLabel.GetComponent<TextMesh>().text = gls.text.ToString();
        }

        GC.Collect();
    }

    void CheckMissionsProgress()
    {
        // The array holds three entries, so currentMissions and the sibling text and marker arrays
        // must have at most three slots, matched by index.
        DWMission[] missions = new DWMission[3];
        DWChapter selChap = DWChapters.selectedChapter;

        for(int x = 0; x < currentMissions.Length; x++) {
            missions[x] = DWMission.GetMissionByID(selChap.GetMissionID(x));
            missionsDescription[x].text = missions[x].description;

            progressDone[x].text = missions[x].GetProgressText();
            // Flags and marks are set both ways on every show, so none stays from an earlier show.
            if(DWMission.isMissionComplete(missions[x].missionID)) {
                finishNow[x].SetActive(false);
                goodJob[x].SetActive(true);
                isMissionComplete[x] = true;
            } else {
                finishNow[x].SetActive(true);
                goodJob[x].SetActive(false);
                isMissionComplete[x] = false;
            }
            missionsProgBar[x].material.SetFloat("_Progress", missions[x].GetProgress());
        }

        CheckIfMissionsComplete();
    }

    public void CheckIfMissionsComplete()
    {
        // With flags true, true, false the usual buttons show; all three true on a won run shows
        // the collect-award button instead.
        if(Array.TrueForAll(isMissionComplete, x => x == true)) {
            if(_won) {
                normalButtons.SetActive(false);
                collectAwardButton.SetActive(true);
            } else {
                normalButtons.SetActive(true);
            }
        } else {
            normalButtons.SetActive(true);
        }
    }

    /// <summary>
    /// The argument is the slot index 0 to 2, not a mission ID.
    /// </summary>
    public void SetMissionComplete(int missionIndex)
    {
        // This does not update the buttons, so call CheckIfMissionsComplete afterwards. An index
        // outside 0 to 2 throws IndexOutOfRangeException.
        isMissionComplete[missionIndex] = true;
    }

    /// <summary>
    /// After three seconds, rolls the counters back to zero. It then hides the shown boxes one at a
    /// time, 0.2 seconds apart, recentring the rest after each, and clears isBlocking after a final
    /// wait.
    /// </summary>
    IEnumerator AnimateBack(int coins, int specialCoins, int distance, int points, int zombies)
    {
        yield return new WaitForSeconds(3f);

        coinsCounter.Play(coins, 0, .6f);
        specialCoinsCounter.Play(specialCoins, 0, .6f);
        distanceCounter.Play(distance, 0, .6f);
        zombiesCounter.Play(zombies, 0, .6f);

        yield return null;

        int i = 0;
        for(; i < lootBoxes.Length; i++) {
            if(!lootBoxes[i].display.activeSelf) {
                continue;
            }

            lootBoxes[i].display.SetActive(false);
            boxTypeAmount--;
            PositionLootBoxes();

            yield return new WaitForSeconds(.2f);
        }

        // i ends at lootBoxes.Length and counts hidden slots too. With three slots the wait is
        // max(0.6, 1 - 0.6) = 0.6, and with one slot it is 0.8.
        yield return new WaitForSeconds(Mathf.Max(.6f, 1 - (i * .2f)));

        isBlocking = false;
    }

    public void Hide()
    {
        StopAllCoroutines();
        coinsCounter.StopAllCoroutines();
        specialCoinsCounter.StopAllCoroutines();
        distanceCounter.StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void LootBoxesDisplay()
    {
        // This counts reward types with at least one box, not boxes; PositionLootBoxes and
        // AnimateBack both rely on it.
        boxTypeAmount = 0;

        for(int i = 0; i < lootBoxes.Length; i++) {
            int amount;
            if((amount = DWLoot.GetLootBoxesGathered(lootBoxes[i].reward)) > 0) {
                lootBoxes[i].display.SetActive(true);
                boxTypeAmount++;
                // The amount badge shows only when a type has two or more boxes.
                lootBoxes[i].amountParent.SetActive(amount > 1);
                lootBoxes[i].counter.text = amount.ToString();
            } else {
                lootBoxes[i].display.SetActive(false);
            }
        }

        PositionLootBoxes();
    }

    void PositionLootBoxes()
    {
        Vector3 pos = Vector3.zero;
        Vector3 deltaMove = new Vector3(boxWidth, 0, 0);

        // Centers the row on x = 0. With three shown boxes the start is -(2 × 0.125) / 2 = -0.125,
        // which places them at -0.125, 0 and 0.125.
        pos.x -= ((boxTypeAmount - 1) * boxWidth) / 2f;

        // k counts only shown boxes, so hidden slots leave no gaps in the row.
        for(int i = 0, k = 0; i < lootBoxes.Length; i++) {
            if(!lootBoxes[i].display.activeSelf) {
                continue;
            }

            lootBoxes[i].display.transform.localPosition = pos + (deltaMove * k);
            k++;
        }
    }

    void ShareClick()
    {

    }

    /// <summary>
    /// Opens the missions page and refreshes its data; CheckMissionsProgress picks the button group
    /// shown there.
    /// </summary>
    void Next()
    {
        nextButton.SetActive(false);
        prevButton.SetActive(true);
        resultMain.SetActive(false);
        resultMissions.SetActive(true);
        CheckMissionsProgress();
    }

    /// <summary>
    /// Clears every button group, since the main page offers only Next.
    /// </summary>
    void Prev()
    {
        normalButtons.SetActive(false);
        collectAwardButton.SetActive(false);
        tryModeButtons.SetActive(false);
        prevButton.SetActive(false);
        nextButton.SetActive(true);        
        resultMain.SetActive(true);
        resultMissions.SetActive(false);
    }

    /// <summary>
    /// Runs whenever the pane is deactivated, as Hide does, and returns to the main page with only
    /// Next shown before the next Show.
    /// </summary>
    private void OnDisable()
    {        
        resultMain.SetActive(true);
        resultMissions.SetActive(false);
        normalButtons.SetActive(false);
        collectAwardButton.SetActive(false);
        tryModeButtons.SetActive(false);
        prevButton.SetActive(false);
        nextButton.SetActive(true);        
    }

    /// <summary>
    /// Entry for one reward type: its display root, the badge object shown for counts above one,
    /// and the count text.
    /// </summary>
    [System.Serializable]
    public struct LootBoxDisplay
    {
        public GSRewardType reward;
        public GameObject display, amountParent;
        public TextMesh counter;
    }
}
