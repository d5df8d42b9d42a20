/*
 * Drives the horizontally scrolling chapter map. Refresh sets up every chapter tile and fogs each
 * map segment that holds no unlocked tile. It gives the first fogged segment the beginning sprite
 * and moves the current-stage marker onto the last unlocked chapter. OnEnable forces a canvas and
 * layout rebuild so tile positions are current, then scrolls the content to centre that chapter
 * and clamps the scroll range.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPanelMap : MonoBehaviour
{
    public Image[] imagesMapSegments;
    public GSMapChapterTile[] chapterTiles;
    /// <summary>
    /// Read with the same index as imagesMapSegments, so it needs at least as many entries.
    /// </summary>
    public Image[] imagesMapFog;
    public Sprite spriteFogSegment;
    public Sprite spriteFogBeginning;
    public Transform currentStageMarker;

    public HorizontalLayoutGroup layoutGroup;
    public Transform contentTransform;

    void Start()
    {
        Refresh();

        // Workaround to get the map init correctly
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        Refresh();

        Canvas.ForceUpdateCanvases();

        layoutGroup.CalculateLayoutInputHorizontal();
        layoutGroup.CalculateLayoutInputVertical();
        layoutGroup.SetLayoutHorizontal();
        layoutGroup.SetLayoutVertical();

        SetPositionToLastUnlockedChapter();
    }

    public void Refresh()
    {
        int i;
        for (i = 0; i < chapterTiles.Length; ++i)
            chapterTiles[i].Setup();

        for (i = 0; i < imagesMapSegments.Length; ++i)
        {
            imagesMapFog[i].gameObject.SetActive(true);
            imagesMapFog[i].overrideSprite = spriteFogSegment;

            for (int j = 0; j < chapterTiles.Length; ++j)
            {
                // A segment is revealed as soon as one tile parented to it is unlocked.
                if (chapterTiles[j].transform.parent == imagesMapSegments[i].transform && !chapterTiles[j].GetIsLocked())
                {
                    imagesMapFog[i].gameObject.SetActive(false);
                    break;
                }
            }
        }

        // Let's set the last fog object
        for (i = 0; i < imagesMapFog.Length; ++i)
        {
            if (imagesMapFog[i].gameObject.activeSelf)
            {
                imagesMapFog[i].overrideSprite = spriteFogBeginning;
                // The first fogged segment in array order no longer blocks pointer input.
                imagesMapFog[i].raycastTarget = false;

                break;
            }
        }

        var currentChapterTile = chapterTiles[GetCurrentChapterIndex()];
        currentStageMarker.transform.SetParent(currentChapterTile.transform.parent);
        currentStageMarker.transform.position = currentChapterTile.imageLocked.transform.position;
    }

    void SetPositionToLastUnlockedChapter()
    {
        int i = GetCurrentChapterIndex();
        float spareX = 0;

        float screenWidth = Screen.width;
        float scale = GetComponentInParent<Canvas>().scaleFactor;

        float middlePart = screenWidth/2;

        float chapterScreenX = chapterTiles[i].transform.position.x;
        // Converts the tile's screen-pixel offset from screen centre into canvas units. For
        // example, width 1920, scale 2 and a tile at x 1500 give (1500 - 960) / 2 = 270, so the
        // content moves 270 units left.
        float chapterPosX = (chapterScreenX - middlePart)/scale;

        if(i == 49)
            spareX = -240;

        // At index 49 spareX is -240, so the content moves 240 units further right than plain
        // centring would.
        contentTransform.localPosition += new Vector3(-chapterPosX - spareX,0,0);

        // Checking Positions
        if(contentTransform.GetComponent<RectTransform>().anchoredPosition.x > 0)
            contentTransform.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;

        // Checking Positions II
        float maxPosRight = (screenWidth * imagesMapSegments.Length) / scale;

        // Lower scroll limit: with width 1920, 5 segments and scale 2, x is clamped at -4800; the
        // upper limit of 0 was applied just above.
        if(contentTransform.GetComponent<RectTransform>().anchoredPosition.x < -maxPosRight)
            contentTransform.GetComponent<RectTransform>().anchoredPosition = new Vector3(-maxPosRight, 0, 0);
    }

    int GetCurrentChapterIndex()
    {
        for (int i = 0; i < chapterTiles.Length; ++i)
        {
            // Falls back to index 0 when no tile has the last unlocked chapter id.
            if (chapterTiles[i].chapterId == DWChapters.GetLastUnlocked())
                return i;
        }

        return 0;
    }
}
