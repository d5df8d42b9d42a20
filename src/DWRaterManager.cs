/*
 * Decides when to ask the player for a store rating and remembers the answer across launches. Init
 * loads the saved state once, and OnRun counts runs in this session. TryRate shows the prompt
 * through GSMenuManager.showRater at most once per session. OnRated, OnLater and OnNever store the
 * choice in PlayerPrefs, and OnRated also opens the store page.
 */
using UnityEngine;

public static class DWRaterManager
{
    /// <summary>
    /// Kept only in memory, so the five runs must happen within one launch.
    /// </summary>
    static int playCountThisSession;

    //states: never initiated, initiated but not finished, finished(rated/maybe later), rated?
    const int RT_STATE_LATER = 1;
    const int RT_STATE_NEVER = 2;
    const int RT_STATE_RATED = 3;

    const int RT_STATE_FIRSTTIME = 0;

    const string raterURI = "market://details?id=com.example.galaxy";

    const int firstRaterAtCount = 5;

    static bool initialized = false;
    public static void Init()
    {
        if (initialized) return;
        initialized = true;

        Load();
    }

    static int state;

    const string prefsKey = "raterState";

    /// <summary>
    /// Set once the prompt has been shown, so even a Later answer brings no second prompt this
    /// session.
    /// </summary>
    static bool tried = false;

    public static void OnRun()
    {
        playCountThisSession++;
    }

    static void Save()
    {
        PlayerPrefs.SetInt(prefsKey, state);
        PlayerPrefs.Save();
    }

    static void Load()
    {
        // A missing key reads as first time.
        state = PlayerPrefs.GetInt(prefsKey, RT_STATE_FIRSTTIME);
    }

    public static bool willRate
    {
        get
        {
            if (tried) return false;
            // Never and Rated are saved, so they block the prompt for good. Example: with state
            // Later and five runs, this is true.
            return (state == RT_STATE_FIRSTTIME || state == RT_STATE_LATER)
            && playCountThisSession >= firstRaterAtCount;
        }
    }

    public static bool TryRate()
    {
        if (tried) return false;

        if (willRate)
        {
            tried = true;
            GSMenuManager.showRater = true;
            return true;
        }
        return false;
    }

    public static void OnRated()
    {
        UnityEngine.Application.OpenURL(raterURI);
        state = RT_STATE_RATED;
        Save();
    }

    public static void OnLater()
    {
        state = RT_STATE_LATER;
        Save();
    }

    public static void OnNever()
    {
        state = RT_STATE_NEVER;
        Save();
    }
}
