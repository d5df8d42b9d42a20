/*
 * Runs the main menu scene through one static instance. Start loads saved data, picks the first
 * pane (the comic, the tutorial, or the pane recorded in backFromGameTo) and pays out finished
 * chapter rewards. Panes change through SwitchPane, which fills a back stack that BackAction pops
 * and BackToHomeAction clears, while activePane tracks the visible pane. Popups, shop shortcuts
 * and the game-launch paths (story, tutorial, survival) hang off the same instance. Each launch
 * path sets DWGameLoader.levelToLoad, and where it applies backFromGameTo, before loading the
 * "Loader" scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class DWMenuController : MonoBehaviour
{

    #region Camera

    /// <summary>
    /// SetBGCamera enables only the camera at the given index and disables the rest, so an index
    /// outside the array disables all of them.
    /// </summary>
    public UnityEngine.Camera[] bgCamera;

    public void SetBGCamera(int index)
    {
        for (var i = 0; i < bgCamera.Length; i++)
        {
            bgCamera[i].enabled = i == index;
        }
    }

    #endregion

    #region Panels

    public DWMenuPane home;
    public DWMenuPane equipment;
    public DWMenuPane shop;
    public DWMenuPane achiev;
    public DWMenuPane settings;
    public DWMenuPane dailyfree;
    public DWMenuPane mode;
    public DWMenuPane story;
    public DWMenuPane stage;

    /// <summary>
    /// Pane currently shown. Start sets it to home; SwitchPane, BackAction and BackToHomeAction
    /// update it; canSelectStage and the shop shortcuts read it.
    /// </summary>
    private DWMenuPane activePane;

    /// <summary>
    /// Static, so it survives the scene change into the game. Story launches, including tutorial
    /// runs started from ShowFirstPaneC, set it to Story and survival sets it to Home.
    /// ShowFirstPaneC reads it to choose the pane shown on return.
    /// </summary>
    public static MenuPane backFromGameTo;

    /// <summary>
    /// Panes to return to on back: SwitchPane pushes the pane being left, BackAction pops one and
    /// BackToHomeAction empties it.
    /// </summary>
    private Stack<DWMenuPane> backStack = new Stack<DWMenuPane>();

    #endregion

    #region Popups

    public DWNotEnoughCoinsOfferView notEnoughCoins;
    public GameObject equipPopup;
    public DWYesNoPopupView yesNoPopup;
    public DWDailyItemView dailyRewardPopup;
    public DWEnergyPopup energyPopup;
    public DWInfoPopupView infoPopup;
    public GameObject rater;
    public DWStageRewardView stageRewards;
    public GameObject loaderObj;
    public GameObject map;
    public GameObject comic;

    #endregion

    /// <summary>
    /// Paired with OnDisable, so a currency shortfall opens the coins shop only while this
    /// controller is enabled.
    /// </summary>
    private void OnEnable()
    {
        PlayerInfo.InsufficientCurrenciesEvent += ShowNoMoneyPopup;
    }

    private void OnDisable()
    {
        PlayerInfo.InsufficientCurrenciesEvent -= ShowNoMoneyPopup;
    }

    /// <summary>
    /// True only while the story pane is active. It reads the static instance, so Start must
    /// already have run.
    /// </summary>
    public static bool canSelectStage { get { return instance.activePane == instance.story; } }

    /// <summary>
    /// Each chapter that is completed but not yet claimed has every reward granted, is marked
    /// claimed and is passed to the reward view, so a chapter pays out at most once. Saving waits
    /// in ContinueIntroPopups until the reward view closes.
    /// </summary>
    public void CheckStageRewards()
    {
        var chapters = DWChapters.GetAllChapters();

        foreach (var chapter in chapters)
        {
            if (chapter.isRewardClaimed())
                continue;

            if (chapter.isCompleted())
            {
                var rewards = chapter.GetReward();
                foreach (var r in rewards)
                {
                    PlayerInfo.Award(r);
                }
                chapter.setClaimed(true);
                stageRewards.Setup(chapter);
                TutorialManager.canEscape = true;
            }
        }

        StartCoroutine(ContinueIntroPopups());
    }

    /// <summary>
    /// Polls once per frame until the reward view is no longer visible. It then offers the rating
    /// prompt and saves chapter state, including the claimed flags set just before.
    /// </summary>
    private System.Collections.IEnumerator ContinueIntroPopups()
    {
        while (stageRewards.isVisible)
            yield return null;

        DWRaterManager.TryRate();
        DWChapters.Save();
    }

    private void Start()
    {
        // Keeps the device screen awake while the menu runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Only one controller may run. instance is assigned further down, after saved data has
        // loaded.
        if (instance != null)
            throw new Exception("DWMenuController.instance not null, make sure you have only one instance of this class!");

        DWEquipmentManager.Load();
        PlayerInfo.RecheckSupports();
        Global.Init();
        DWChapters.Load();

        PlayerInfo.CheckPendingWeaponUpgrades();
        PlayerInfo.CheckPendingPowerupUpgrades();

        // Assigned before ShowFirstPane, because pane Show calls such as DWModePane.Show reach the
        // controller through the static members.
        instance = this;
        activePane = home;
        ShowFirstPane();

        Achievements.RefreshTiers();

        CheckStageRewards();
    }

    /// <summary>
    /// Maps a MenuPane value to its assigned pane; any value without a case throws.
    /// </summary>
    private DWMenuPane getPane(MenuPane pane)
    {
        switch (pane)
        {
            case MenuPane.Home:
                return home;
            case MenuPane.Achiev:
                return achiev;
            case MenuPane.Daily:
                return dailyfree;
            case MenuPane.Equipment:
                return equipment;
            case MenuPane.Mode:
                return mode;
            case MenuPane.Settings:
                return settings;
            case MenuPane.Shop:
                return shop;
            case MenuPane.Stage:
                return stage;
            case MenuPane.Story:
                return story;
            default:
                throw new Exception("Unknown menu pane: " + pane);
        }
    }

    public static void ShowMap() { instance.map.SetActive(true); }

    /// <summary>
    /// Returns whether the map was active before it was hidden.
    /// </summary>
    public static bool HideMap()
    {
        bool result = instance.map.activeInHierarchy; // Was active?
        instance.map.SetActive(false);
        return result;
    }


    public static void ShowNoEnergyPopup()
    {
        instance.energyPopup.Show();
    }

    public static void ShowRater()
    {
        instance.rater.SetActive(true);
    }

    private void ShowFirstPane()
    {
        StartCoroutine(ShowFirstPaneC());
    }

    /// <summary>
    /// In walkthrough state the walkthrough coroutine is started but not awaited. Otherwise the
    /// comic is shown if unseen, and this waits frame by frame until it has been seen. Any tutorial
    /// state other than Completed or MenuWalkthrough then launches the tutorial scene at once. In
    /// those two states the loader is hidden and home, or the recorded pane, is shown.
    /// </summary>
    private System.Collections.IEnumerator ShowFirstPaneC()
    {

        if (TutorialManager.currentState == TutorialState.MenuWalkthrough)
        {
            StartCoroutine(MenuWalkthrough());
        }
        else
        {
            if (!Comic.seen)
                comic.SetActive(true);

            while (!Comic.seen)
                yield return null;
        }

        if (TutorialManager.currentState != TutorialState.Completed && TutorialManager.currentState != TutorialState.MenuWalkthrough)
        {
            backFromGameTo = MenuPane.Story;
            PlayTutorial();
        }
        else
        {
            loaderObj.SetActive(false);
            // The other branch goes through SwitchPane from home, which pushes home on the back
            // stack. For example, with Story recorded, home is pushed, story is shown and becomes
            // activePane, and back returns to home.
            if (backFromGameTo == MenuPane.Home)
                home.Show();
            else
                SwitchPane(home, getPane(backFromGameTo));

            // The daily reward is checked only outside the walkthrough; a tier above zero opens
            // the popup and claims the reward.
            if (TutorialManager.currentState != TutorialState.MenuWalkthrough)
            {
                DailyRewardManager.Load();
                if (DailyRewardManager.GetRewardTier() > 0)
                {
                    dailyRewardPopup.Init();
                    DailyRewardManager.ClaimReward();
                }
            }
        }

        if (Comic.instance != null)
            Comic.instance.Hide();

        yield return null;
        yield return new WaitForSeconds(.3f);
    }

    /// <summary>
    /// Waits three frames, then until the stage reward view is gone, then shows tutorial page 5. It
    /// shows page 6 only once the achievements pane is open.
    /// </summary>
    private System.Collections.IEnumerator MenuWalkthrough()
    {
        yield return null;
        yield return null;
        yield return null;

        while (stageRewards.gameObject.activeInHierarchy)
            yield return null;

        TutorialManager.ShowPage(5);
        
        while (!achiev.gameObject.activeInHierarchy)
            yield return null;

        TutorialManager.ShowPage(6);
    }

    #region Popup control

    /// <summary>
    /// A pane may be pushed unless it is dailyfree, settings or achiev, or is already on top. For
    /// example, with [home] on the stack and home being left again, Peek returns home, so home is
    /// not pushed twice.
    /// </summary>
    private bool isBackStackPushable(DWMenuPane pane)
    {
        var cBasic = pane != dailyfree && pane != settings && pane!=achiev; // Non-backstackable
        var cRepush = backStack.Count == 0 || pane != backStack.Peek(); // No repushing
        return cBasic && cRepush;
    }

    /// <summary>
    /// The pane being left is pushed before it is hidden; the target is then shown and made active.
    /// Switching to the same pane does nothing, stack included.
    /// </summary>
    public void SwitchPane(DWMenuPane from, DWMenuPane to)
    {
        if (from == to)
            return;
        if (isBackStackPushable(from))
        {
            backStack.Push(from);
        }
        from.Hide();
        to.Show();
        activePane = to;
    }

    #endregion

    #region Equip Popup

    /// <summary>
    /// Slot 0 and slot 1 are the two weapon entries (true for 0, false for 1), slot 2 is ammo, and
    /// slots 3 and 4 are the two support entries. Any other slot activates the popup without
    /// calling Setup.
    /// </summary>
    public void ShowEquipPopup(int slot)
    {
        equipPopup.SetActive(true);
        var script = equipPopup.GetComponent<DWEquipPopupView>();
        switch (slot)
        {
            case 0:
                script.Setup(DWEquipPopupView.ItemType.Weapon, true, equipment);
                break;
            case 1:
                script.Setup(DWEquipPopupView.ItemType.Weapon, false, equipment);
                break;
            case 2:
                script.Setup(DWEquipPopupView.ItemType.Ammo, true, equipment);
                break;
            case 3:
                script.Setup(DWEquipPopupView.ItemType.Support, true, equipment);
                break;
            case 4:
                script.Setup(DWEquipPopupView.ItemType.Support, false, equipment);
                break;
        }
    }

    #endregion

    private static bool triedLogging;

    #region Yes-No popup

    /// <summary>
    /// Handler for PlayerInfo.InsufficientCurrenciesEvent. It plays the audio cue, closes an open
    /// equip popup through its Close message, and opens the shop on the coins tab.
    /// </summary>
    public void ShowNoMoneyPopup()
    {
        AudioControl.instance.NotEnoughMoney();
        if (equipPopup.activeInHierarchy)
            equipPopup.SendMessage("Close");
        AddCoinsClick();
    }

    /// <summary>
    /// Counts calls in the stored special count and shows the offer only when the count reaches
    /// exactly 3, then resets it to 0. The first two calls only count; the third shows the offer.
    /// </summary>
    public void ShowSpecialOffer()
    {
        PlayerInfo.IncrementSpecialCount();
        if (PlayerInfo.GetSpecialCount() == 3)
        {
            notEnoughCoins.Show();
            PlayerInfo.SetSpecialCount(0);
        }
    }

    public void ShowYesNoPopup(System.Action<bool> onClose, string title = "", string question = null, string yes = null, string no = null)
    {
        yesNoPopup.Show(onClose, title, question, yes, no);
    }

    #endregion

    #region Info

    public void ShowInfoPopup(string title, string message, string button = null, Action closeCallback = null)
    {
        infoPopup.Show(title, message, button, closeCallback);
    }

    #endregion

    #region Stack actions

    /// <summary>
    /// Needs a non-empty back stack, because Stack.Pop throws InvalidOperationException when the
    /// stack is empty.
    /// </summary>
    public void BackAction(DWMenuPane from)
    {
        from.Hide();
        activePane = backStack.Pop();
        activePane.Show();
    }

    /// <summary>
    /// Shows home, clears the back stack and resets the hardware-back handler, so later back
    /// actions start from home.
    /// </summary>
    public void BackToHomeAction(DWMenuPane from)
    {
        from.Hide();
        home.Show();
        activePane = home;
        HardwareBackHandler.Reset();
        backStack.Clear();
    }

    #endregion

    public void QuitAction()
    {
        ShowYesNoPopup(QuitConfirmation, Lang.instance.quitPopupTitle, Lang.instance.quitConfirmQuestion);
    }

    private void QuitConfirmation(bool confirmed)
    {
    }

    /// <summary>
    /// The action replayed when Play receives PlayAction.Default; SetPlayAction sets it.
    /// </summary>
    private PlayAction lastPlayAction;

    public void SetPlayAction(PlayAction action)
    {
        lastPlayAction = action;
    }

    /// <summary>
    /// SelectMode counts toward the special offer, then opens the mode pane. StartGame needs ammo
    /// in the bullet slot and a stage chosen through SelectStage, because selectedStage picks the
    /// chapter scene. Default reruns Play with lastPlayAction.
    /// </summary>
    public void Play(DWMenuPane from, PlayAction action = PlayAction.Default)
    {
        switch (action)
        {
            case PlayAction.SelectMode:
                {
                    ShowSpecialOffer();
                    SwitchPane(from, mode);
                }
                break;
            case PlayAction.StartGame:
                {
                    // With no ammo, the info popup appears, the calling pane is shown again, and
                    // the break leaves the switch before anything loads.
                    if (PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot) == 0)
                    {
                        ShowInfoPopup(Lang.instance.no_ammo_txt, Lang.instance.cant_play_no_ammo);
                        from.Show();
                        break;
                    }

                    AudioControl.instance.StartStoryMode();

                    PlayerInfo.CheckPendingWeaponUpgrades(false);
                    PlayerInfo.CheckPendingPowerupUpgrades(false);

                    backFromGameTo = MenuPane.Story;
                    DWGameLoader.levelToLoad = DWChapters.GetChapterById(selectedStage).sceneName;
                    loaderObj.SetActive(true);
                    // These are the same launch steps as the tutorial and survival paths: show the
                    // loader object, set the shadow distance to 100, and load the Loader scene.
                    QualitySettings.shadowDistance = 100f;
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Loader");

                    break;
                }
            case PlayAction.Default:
                Play(from, lastPlayAction);
                break;
        }
    }

    /// <summary>
    /// Starts a tutorial run on the currently selected chapter's scene; loaderObj is shown only
    /// when Unity's object test finds it.
    /// </summary>
    public void PlayTutorial()
    {
        TutorialManager.StartTutorialRun();
        if (loaderObj)
            loaderObj.SetActive(true);
        QualitySettings.shadowDistance = 100f;
        DWGameLoader.levelToLoad = DWChapters.selectedChapter.sceneName;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loader");
    }

    /// <summary>
    /// -1 means no stage is chosen. SelectStage sets a stage ID and SelectSurvival resets it to -1.
    /// </summary>
    private int _selectedStage = -1;

    public int selectedStage { get { return _selectedStage; } }

    /// <summary>
    /// Stores the stage, resolves its chapter, and switches from the story pane to the stage pane,
    /// so story is pushed whatever pane is active.
    /// </summary>
    public void SelectStage(int stageID)
    {
        _selectedStage = stageID;
        DWChapters.selectedChapter = DWChapters.GetChapterById(stageID);
        SwitchPane(story, stage);
    }

    /// <summary>
    /// Checks ammo, then player level (at least 5), then energy, so energy is spent only when the
    /// first two pass. Each failure shows its popup and returns.
    /// </summary>
    public void SelectSurvival()
    {
        if (PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot) == 0)
        {
            ShowInfoPopup(Lang.instance.no_ammo_txt, Lang.instance.cant_play_no_ammo);
            return;
        }

        if (PlayerInfo.Level < 5)
        {
            ShowInfoPopup(Lang.instance.level_too_low, Lang.instance.cant_play_level_too_low);
            return;
        }

        if (!DWEnergyManager.TryUseEnergy(1))
        {
            ShowNoEnergyPopup();
            return;
        }

        // Mode is hidden directly rather than through SwitchPane, so the back stack stays as it
        // is. Stage and chapter are cleared because survival loads the fixed "Game" level.
        mode.Hide();
        _selectedStage = -1;
        DWChapters.selectedChapter = null;
        AudioControl.instance.SurvivalModeSelect();
        backFromGameTo = MenuPane.Home;
        DWGameLoader.levelToLoad = "Game";

        PlayerInfo.CheckPendingWeaponUpgrades(false);
        PlayerInfo.CheckPendingPowerupUpgrades(false);

        loaderObj.SetActive(true);
        QualitySettings.shadowDistance = 100f;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loader");
    }

    #region Get Skulls、Bullets、Coins Button

    /// <summary>
    /// Skulls use the coins tab as well; AddCoinsClick takes the same steps.
    /// </summary>
    private void AddSkullClick()
    {
        SwitchPane(activePane, shop);
        (shop as DWShopPane).shop.SetTab(DWShopController.COINS_TAB_INDEX);
    }

    private void AddBulletClick()
    {
        SwitchPane(activePane, shop);
        (shop as DWShopPane).shop.SetTab(DWShopController.AMMO_TAB_INDEX);
    }

    private void AddCoinsClick()
    {
        SwitchPane(activePane, shop);
        (shop as DWShopPane).shop.SetTab(DWShopController.COINS_TAB_INDEX);
    }

    #endregion

    #region Leaderboards

    /// <summary>
    /// Tries a login when not logged in, then asks for the leaderboards either way.
    /// </summary>
    private void LeaderboardsClick()
    {
        if (!LeaderboardsBridge.isLoggedIn())
            LeaderboardsBridge.TryLoggingIn();

        LeaderboardsBridge.ShowLeaderboards();
    }

    #endregion

    #region Singleton design-pattern
    /// <summary>
    /// Assigned in Start and read by every static member and by panes that call into the
    /// controller.
    /// </summary>
    public static DWMenuController instance = null;
    #endregion
}
