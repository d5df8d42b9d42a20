/*
 * Builds a scrolling list of achievement tiles, one for each tier of each achievement type, every
 * time the panel is enabled. Setup sorts each (type, tier) pair into pending (unlocked, not
 * claimed), claimed or locked lists. AddTiles then instantiates one prefab tile per record under
 * scrollboxContent, in that order. OnEnable first destroys the previous build's tiles, then 0.1 s
 * later starts a tutorial step aimed at the first tile's claim button.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSPanelAchievements : MonoBehaviour
{
    public Transform scrollboxContent;
    public GameObject prefabAchievementTile;
    /// <summary>
    /// Null until the first OnEnable; Setup replaces it with a fresh list on each enable.
    /// </summary>
    private List<GSAchievementTile> tiles;

    void Start ()
    {
	
	}

    void OnEnable()
    {
        // Hacky way to avoid virtual scrolling inconsistences.
        if (tiles != null)
        {
            for (int i = 0; i < tiles.Count; ++i)
            {
                Destroy(tiles[i].gameObject);
            }
            tiles.Clear();
        }
        Setup();

        // Invoke by name runs RunTutorialStep once, after the tiles exist; tiles[0] is the first
        // pending tile when one exists, otherwise the first claimed or locked one.
        Invoke("RunTutorialStep", 0.1f);
    }

    void RunTutorialStep()
    {
        GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickClaimCrystals, tiles[0].buttonClaim.gameObject);
    }

    void Setup()
    {
        List<AchievementRecord> pendingAchievements = new List<AchievementRecord>();
        List<AchievementRecord> claimedAchievements = new List<AchievementRecord>();
        List<AchievementRecord> lockedAchievements = new List<AchievementRecord>();
        // Walks every value of Achievements.Type before END.
        for (int i = 0; i < (int)Achievements.Type.END; ++i)
        {
            for (int j = 0; j < Achievements.GetNumberOfTiers((Achievements.Type)i); ++j)
            {
                Achievements.Type tileType = (Achievements.Type)i;
                int tileTier = j;
                Achievement achievement = Achievements.GetByType(tileType);
                bool isUnlocked = achievement.IsUnlocked(tileTier);
                bool isClaimed = achievement.IsClaimed(tileTier);
                
                // Claimed is tested before unlocked, so a tier that is both goes only into the
                // claimed list.
                if (isClaimed)
                {
                    claimedAchievements.Add(new AchievementRecord(tileType, tileTier));
                }
                else if (isUnlocked)
                {
                    pendingAchievements.Add(new AchievementRecord(tileType, tileTier));
                }
                else
                {
                    lockedAchievements.Add(new AchievementRecord(tileType, tileTier));
                }
            }
        }

        tiles = new List<GSAchievementTile>();
        // The call order sets the on-screen order: pending first, then claimed, then locked.
        AddTiles(pendingAchievements);
        AddTiles(claimedAchievements);
        AddTiles(lockedAchievements);
    }

    void AddTiles(List<AchievementRecord> achievements)
    {
        for (int i = 0; i < achievements.Count; ++i)
        {
            // Passing false places the tile relative to the scroll content instead of keeping the
            // prefab's world position.
            GSAchievementTile tile = Instantiate(prefabAchievementTile, scrollboxContent, false).GetComponent<GSAchievementTile>();
            tile.type = achievements[i].type;
            tile.tier = achievements[i].tier;
            tiles.Add(tile);
        }
    }

    public struct AchievementRecord
    {
        public Achievements.Type type;
        public int tier;

        public AchievementRecord(Achievements.Type type, int tier)
        {
            this.type = type;
            this.tier = tier;
        }
    }
}
