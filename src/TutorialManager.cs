/*
 * Holds tutorial progress as static state, saved to PlayerPrefs under one key only when
 * SetCompleted runs. Init loads the pages from Resources once, parents them hidden under one
 * object kept on the persistent anchor, reads the saved state, and clears the saved prefs if the
 * tutorial is unfinished. StartTutorialRun marks a first run or a retake and selects chapter
 * 61441. SetInGameCompleted moves to the menu walkthrough in memory only, and ShowPage shows at
 * most one page.
 */
using UnityEngine;

public static class TutorialManager
{
    const string PK_TUTORIAL_STATE = "d656f1881507c6413a331efa8680c003";
    const string RESOURCES_PATH = "tutorial/";

    static TutorialState _currentState = TutorialState.Uninitialized;
    static bool _canEscape;

    static bool dataLoaded = false;

    static int _currentStep = -1;
    static GameObject[] tutorialPages;      //Must be loaded and correctly ordered.

    public static TutorialState currentState
    {
        get {
            if(_currentState == TutorialState.Uninitialized) {
                // Before Init, the saved value is read on every call, giving 0 when nothing was
                // saved.
                return (TutorialState) PlayerPrefs.GetInt(PK_TUTORIAL_STATE, 0);
            }
            return _currentState;
        }
    }

    public static bool isInitialized
    {
        get { return _currentState != TutorialState.Uninitialized; }
    }

    public static int currentStep
    {
        get { return _currentStep; }
    }

    public static bool canEscape
    {
        // Escape is allowed in every state except MenuWalkthrough, where it follows the value last
        // set.
        get { return currentState != TutorialState.MenuWalkthrough || _canEscape; }
        set { _canEscape = value; }
    }

    public static void Init()
    {
        if(dataLoaded) {       //Currently there isn't a way to touch the save data before it is loaded
            return;
        }

        GameObject tutorialPage;
        // ShowPage(n) addresses pages by their index in the array that LoadAll returns.
        var instanceSource = Resources.LoadAll<GameObject>(RESOURCES_PATH);
        tutorialPages = new GameObject[instanceSource.Length];

        var parent = new GameObject("tutorial_UI_parent");

        for(int i = 0; i < tutorialPages.Length; ++i) {
            tutorialPage = GameObject.Instantiate(instanceSource[i],
                instanceSource[i].transform.position,
                instanceSource[i].transform.rotation);

            tutorialPage.transform.parent = parent.transform;
            tutorialPages[i] = tutorialPage;
            tutorialPage.SetActive(false);
        }

        parent.transform.parent = PersistentAnchor.Get();

        _currentState = (TutorialState) PlayerPrefs.GetInt(PK_TUTORIAL_STATE, 0);

        // Any other saved state, such as Completed or Retaking, keeps the saved prefs.
        if(_currentState == TutorialState.NeverSeen || _currentState == TutorialState.InProgress ||
            _currentState == TutorialState.MenuWalkthrough || _currentState == TutorialState.Uninitialized) {
            Global.SafeClearPrefs();
        }

        dataLoaded = true;
    }

    public static void ShowPage(int n)
    {
        _currentStep = n;
        // Needs Init to have run first. Any n outside the array, such as the -1 from HidePages,
        // hides every page.
        for(int i = 0; i < tutorialPages.Length; ++i) {
            tutorialPages[i].SetActive(i == n);
        }
    }

    public static void HidePages()
    {
        ShowPage(-1);
    }

    /// <summary>
    /// To be called when the player starts the tutorial run
    /// </summary>
    public static void StartTutorialRun()
    {
        // After Init the state comes from the saved prefs, so a saved Completed turns this run
        // into Retaking.
        if(_currentState == TutorialState.Uninitialized) {
            Init();
        }

        if(_currentState == TutorialState.Completed) {
            _currentState = TutorialState.Retaking;
        } else {
            _currentState = TutorialState.InProgress;
        }

        DWChapters.selectedChapter = DWChapters.GetChapterById(61441);
    }

    public static void SetInGameCompleted()
    {
        // This is not saved, so a restart reads the earlier saved state again.
        _currentState = TutorialState.MenuWalkthrough;
    }

    /// <summary>
    /// To be called when the player goes throught all the tutorial
    /// </summary>
    public static void SetCompleted()
    {
        _currentState = TutorialState.Completed;
        PlayerPrefs.SetInt(PK_TUTORIAL_STATE, (int) _currentState);
        PlayerPrefs.Save();
    }
}
