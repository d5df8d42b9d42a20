using UnityEngine;
using EventExtensions;


/*
 * This class allows to switch current quality and stores/loads
 * all of the changes into PlayerPrefs.
 */
public static class QualityManager {
    /// Prefs path
    private const string prefsKey = "Quality";

    public enum Level {
        Low = 1,
        Med = 2,
        High = 3
    }

    public static Level currentLevel;


    /// Loads data
    public static void Load() {
        // Load the desired level
        var level = PlayerPrefs.GetInt(prefsKey, -1);
        // A missing key returns -1, so a first launch starts at Med.
        if (level == -1) { // use default
            currentLevel = Level.Med;
        }
        else {
            // Keeps a stored value inside the enum range, e.g. 7 becomes High (3) and 0 becomes
            // Low (1).
            currentLevel = (Level)Mathf.Clamp(level, (int)Level.Low, (int)Level.High);
        }

        // Each Set call also fires the change event and writes the level back to PlayerPrefs.
        switch (currentLevel) {
            case Level.Low:
                SetLow();
                break;
            case Level.Med:
                SetMed();
                break;
            case Level.High:
                SetHigh();
                break;
        }
    }


    /// Saves current quality state
    public static void Save() {
        PlayerPrefs.SetInt(prefsKey, (int)currentLevel);
        PlayerPrefs.Save();
    }


    #region Set

    /// Sets LOW quality
    public static void SetLow() {
        currentLevel = Level.Low;
        // The Unity quality index is the enum value minus one: Low 1 -> 0, Med 2 -> 1, High 3 ->
        // 2.
        QualitySettings.SetQualityLevel(0);
        // currentLevel is assigned before this, so listeners already see the new level.
        QualityChangedEvent.Fire();
        Save();
    }

    /// Sets MED quality
    public static void SetMed() {
        currentLevel = Level.Med;
        QualitySettings.SetQualityLevel(1);
        QualityChangedEvent.Fire();
        Save();
    }

    /// Sets HIGH quality
    public static void SetHigh() {
        currentLevel = Level.High;
        QualitySettings.SetQualityLevel(2);
        QualityChangedEvent.Fire();
        Save();
    }

    /// Sets quality level based on Level param
    public static void SetQuality(Level level) {
        switch (level) {
            case Level.Low:
                SetLow();
                break;

            case Level.Med:
                SetMed();
                break;

            case Level.High:
                SetHigh();
                break;
        }
    }

    public static event EventExtensions.EventDelegate QualityChangedEvent;
    #endregion
}
