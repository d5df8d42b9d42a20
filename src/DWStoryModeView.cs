/*
 * Fills in one chapter button on the story map from its chapter data (name, lock icon, highlight
 * and three mission stars) and forwards a tap to the menu only when stage selection is allowed.
 */
using UnityEngine;


public sealed class DWStoryModeView : DWItemView {

    public DWStoryModePane control;

    public Sprite starEmpty;
    public Sprite starFull;

    public int chapterID;

    public GameObject lockGO;
    public SpriteRenderer[] stars;
    public GameObject hilight;
    public TextMesh chapterName;

    DWChapter thisChapter;

    public override void Init() {
        thisChapter = DWChapters.GetChapterById(chapterID);

        // Highlights the last unlocked chapter, or chapter 1 when the last unlocked value is 0.
        hilight.SetActive(DWChapters.GetLastUnlocked() == chapterID || (chapterID == 1 && DWChapters.GetLastUnlocked () == 0) );

        if(chapterName != null)
        {
            chapterName.text = thisChapter.chapterName;
        }

        if (thisChapter.isLocked()) {
            lockGO.SetActive(true);
            stars[0].enabled = false;
            stars[1].enabled = false;
            stars[2].enabled = false;
        } else {
            lockGO.SetActive(false);
            stars[0].enabled = true;
            stars[1].enabled = true;
            stars[2].enabled = true;
            bool[] status = new bool[3];
            // The out values are stored out of order: the first fills stars[1], the second
            // stars[0] and the third stars[2].
            thisChapter.GetMissionStatus(out status[1], out status[0], out status[2]);
            for (int i = 0; i < 3; i++) {
                stars[i].sprite = status[i] ? starFull : starEmpty;
            }
        }
    }

    void SelectChapter()
    {
        if(DWMenuController.canSelectStage)
        {
            DWMenuController.instance.SelectStage(chapterID);
        }
    }

}
