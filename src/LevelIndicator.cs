/*
 * Shows the player level as a number followed by LVL and passes the level progress to the bar,
 * refreshing both each time the object is enabled.
 */
using UnityEngine;

public class LevelIndicator : MonoBehaviour
{
    public LevelBar levelBar;
    public TextMesh levelDisplay;

    int level;

    public void Init()
    {
        levelBar.Init();

        level = PlayerInfo.Level;
        levelDisplay.text = level.ToString() + "LVL";

        levelBar.SetLevelProgress(PlayerInfo.LevelProgress);
    }

    void OnEnable()
    {
        Init();
    }

    public void ExperienceGained()
    {
        // At the maximum level, the text and the bar keep their last values.
        if(PlayerInfo.Level == PlayerInfo.MAX_LEVEL) {
            return;
        }

        if(level != PlayerInfo.Level) {
            level = PlayerInfo.Level;
            levelDisplay.text = level.ToString() + "LVL";
        }

        levelBar.SetLevelProgress(PlayerInfo.LevelProgress);
    }
}
