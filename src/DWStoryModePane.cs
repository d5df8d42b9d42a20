/*
 * Shows the story-mode map. Each Show positions the scrollable map, keeps loaded only the page
 * textures around the visible position, initialises every chapter view and then updates the fog
 * and chapter colliders. SetPosition and Scroll share the static offset, so the map reopens where
 * it was last left instead of recentring. RefreshMapFog must follow positioning, because it works
 * from world positions.
 */
using UnityEngine;


public sealed class DWStoryModePane : DWMenuPane {

    public DWItemView[] chapters;
    public Transform map;
    public GameObject[] mapFog;
    public GameObject mapFog0;
    public static DWStoryModePane instance;

    public Renderer[] mapPages;
    public float[] xOffsets;

    public float minX;
    public float maxX;

    /// <summary>
    /// Static, so the last map position outlives this component and is shared by every instance;
    /// null means no position has been chosen yet, and only then is the position derived from a
    /// stage.
    /// </summary>
    static Vector3? offset = null;

    void Start() {
        instance = this;
    }

    public override void HardwareBackAction() {
        DWMenuController.instance.BackAction(this);
    }

    public override void Show() {
        base.Show();
        Setup();
    }

    void SetPosition()
    {
        Vector3 currentOffScreenPos;

        if(offset == null)
        {
            // A stage above zero chosen in the menu wins; otherwise the last unlocked chapter
            // decides the starting page.
            int selectedStage = DWMenuController.instance.selectedStage > 0 ? DWMenuController.instance.selectedStage : DWChapters.GetLastUnlocked();

            currentOffScreenPos = map.localPosition;

            // Example: stage 11005 becomes 15; stages up to 11000 are used as they are.
            if(selectedStage > 11000)
            {
                selectedStage -= 10990;
            }

            // The stage becomes an index clamped to the array, so stage 1 or 0 uses xOffsets[0]
            // and any stage past the end uses the last entry.
            currentOffScreenPos.x = xOffsets[(Mathf.Min (Mathf.Max(selectedStage - 1, 0), xOffsets.Length - 1))];
        }
        else
        {
            currentOffScreenPos = ((Vector3)offset);
        }

        map.localPosition = currentOffScreenPos;
        offset = currentOffScreenPos;

        // Page index from the x offset at 4 units per page, truncated: x = -9 gives i = 2, which
        // loads map/03 onto page 2 and map/04 onto page 3.
        int i = (int) (-currentOffScreenPos.x / 4.0f);

        mapPages[i].material.mainTexture = Resources.Load<Texture>("map/" + (1 + i).ToString("00"));

        if(i + 1 < mapPages.Length)
        {
            mapPages[i + 1].material.mainTexture = Resources.Load<Texture>("map/" + (2 + i).ToString("00"));
        }

        // Every page other than the two just loaded has its texture unloaded and cleared, so at
        // most two page textures stay in memory.
        for(int j = 0; j < mapPages.Length; j++)
        {
            if(j == i || j == i + 1)
            {
                continue;
            }

            Resources.UnloadAsset(mapPages[j].material.mainTexture);
            mapPages[j].material.mainTexture = null;
        }
    } 

    public void Scroll(float deltaPos)
    {
        Vector3 currentOffScreenPos = map.localPosition;

        currentOffScreenPos.x = Mathf.Clamp(currentOffScreenPos.x + deltaPos, minX, maxX);

        map.localPosition = currentOffScreenPos;
        offset = currentOffScreenPos;


        int i = (int) (-currentOffScreenPos.x / 4.0f);

        mapPages[i].material.mainTexture = Resources.Load<Texture>("map/" + (1 + i).ToString("00"));

        if(i + 1 < mapPages.Length)
        {
            mapPages[i + 1].material.mainTexture = Resources.Load<Texture>("map/" + (2 + i).ToString("00"));
        }

        for(int j = 0; j < mapPages.Length; j++)
        {
            if(j == i || j == i + 1)
            {
                continue;
            }

            Resources.UnloadAsset(mapPages[j].material.mainTexture);
            mapPages[j].material.mainTexture = null;
        }
    }

    public void Setup () {
        DWMenuController.ShowMap ();

        SetPosition();

        for (int i = 0; i < chapters.Length; i++) {
            chapters[i].Init ();
        }

        RefreshMapFog();
    }


    public void RefreshMapFog()
    {
        if (mapFog == null || mapFog.Length == 0)
        {
            return;
        }

        int screenNumber = GetUnlockedScreensNumber();
        if (screenNumber < 1 || screenNumber > mapFog.Length)
        {
            return;
        }
        for (int i = 0; i < screenNumber; i++)
        {
            mapFog[i].SetActive(false);
        }
        for (int j = screenNumber; j < mapFog.Length; j++)
        {
            mapFog[j].SetActive(true);
        }
        mapFog0.SetActive(true);
        // TransformPoint of the origin is the world position of the last cleared fog object, so
        // mapFog0 is moved onto that screen.
        mapFog0.transform.position = mapFog[screenNumber - 1].transform.TransformPoint(0, 0, 0);

        DisableAccessToFoggedChapters();
    }

    int GetUnlockedScreensNumber()
    {
        // Thresholds are checked from the highest down: stage 30 fails 49, 42 and 33 but passes
        // 25, giving 5; anything below 4 gives 1.
        int stage = DWChapters.GetLastUnlockedStage();
        if (stage >= 49)
        {
            return 9;
        }
        if (stage >= 42)
        {
            return 7;
        }
        if (stage >= 33)
        {
            return 6;
        }
        if (stage >= 25)
        {
            return 5;
        }
        if (stage >= 19)
        {
            return 4;
        }
        if (stage >= 11)
        {
            return 3;
        }
        if (stage >= 4)
        {
            return 2;
        }
        return 1;
    }

    private void DisableAccessToFoggedChapters()
    {
        float MaxX;
        // The cutoff is mapFog0's centre plus half its local x scale: a centre of 10 with scale 4
        // gives 12.
        MaxX = this.mapFog0.transform.position.x + this.mapFog0.transform.localScale.x / 2;
        // Passing true includes inactive colliders, so ones switched off earlier can be switched
        // back on when more of the map unlocks.
        BoxCollider[] chaptersColliders = this.map.GetComponentsInChildren<BoxCollider>(true);

        foreach (Collider chapterCollider in chaptersColliders)
        {
            if (chapterCollider.transform.position.x < MaxX)
            {
                chapterCollider.gameObject.SetActive(true);
            }
            else
            {
                chapterCollider.gameObject.SetActive(false);
            }
        }

    }
}
