/*
 * Runs the main menu. Awake loads saved game state and Start shows the launch panel and any
 * pending popups. The class also switches between menu panels and cameras, keeps alert badges in
 * step with the player's progress, and starts games after checking energy and other requirements.
 * Other components reach it through the static instance. Static flags such as panelAtLaunch,
 * showRater and showLevelUpRewards let other code request what Start shows, and Start consumes
 * them. The selected chapter in chosenChapter decides whether the Main panel uses the story camera
 * and the Tasks panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class GSMenuManager : MonoBehaviour
{
	/// <summary>
	/// Each value up to Comic is also the index of its panel in menuPanels; END is the count
	/// ShowPanel loops over.
	/// </summary>
	[System.Serializable]
	public enum MenuPanelType
	{
		Main,
		Settings,
		Achievements,
		FreeGold,
		Equipment,
		Shop,
		Tasks,
		GameMode,
		Map,
		Chests,
		Comic,
		END,
		Statistics	// no panel of its own: only GSPanelCommonControls' per-panel flags name it
	}

    /// <summary>
    /// Start reads this once and then sets it back to Main, so a value set before the menu loads
    /// applies to that one load only.
    /// </summary>
    public static GSMenuManager.MenuPanelType panelAtLaunch = GSMenuManager.MenuPanelType.Main;

	public static GSMenuManager instance = null;

    public static bool showRater = false;
    public static bool showLevelUpRewards = false;

    public GSPopupsManager popupsManager;
    public GSTutorialController tutorialController;
    public GSPanelCommonControls panelCommonControls;

    public GSMenuPanel[] menuPanels;

	public GameObject panelLoader;

	public GSPopupLevelCompleted popupLevelCompleted;
	public GSPopupSpecialOffers popupSpecialOffers;

    public GSAlertCounter alertCounterLeaderboards;
    public GSAlertCounter alertCounterAchievements;
    public GameObject alertShop;
    public GameObject alertEquipment;
    public GameObject alertChests;
    
    private int lastPlayerLevel = 0;
    private int lastPlayerCoins = 0;
    private int lastPlayerCrystals = 0;
    
    public GSRobotModelController robotModelController;

    public GameObject backgroundScene;
    public Camera cameraMain;
    public Camera cameraStory;
    /// <summary>
    /// -1 means no chapter is selected; SelectStage and ClearSelectedStage are the only methods
    /// that change it.
    /// </summary>
    private int chosenChapter = -1;

	public Text textGameVersion;

	private void Awake()
	{
        instance = this;
        // Saved equipment, chapters and purchase setup are loaded before Refresh, which reads
        // player data for the alert badges.
        DWEquipmentManager.Load();
        PlayerInfo.RecheckSupports();
        Global.Init();
        DWChapters.Load ();
		PlayerInfo.CheckPendingWeaponUpgrades (true);
		PlayerInfo.CheckPendingPowerupUpgrades (true);
		DWPurchaseManager.Init();
        instance = this;
        this.robotModelController.Setup();
		textGameVersion.text = "v" + Application.version;
		Refresh();
	}

	private void Start()
	{
		Refresh();
        Achievements.RefreshTiers();
        this.CheckStageRewards();
        DWRaterManager.TryRate();
        PlayerInfo.InsufficientCurrenciesEvent += ShowNoMoneyPopup;
		this.ShowPanel(panelAtLaunch);
        panelAtLaunch = MenuPanelType.Main;

        // Each flag is cleared when its popup is shown. The rate popup waits while the tutorial is
        // in progress and keeps its flag until then.
        if (GSMenuManager.showRater && !GSTutorialController.instance.IsTutorialInProgress())
        {
            GSMenuManager.showRater = false;
            this.popupsManager.ShowPopup(GSPopup.Type.RateUs);
        }
        if (GSMenuManager.showLevelUpRewards)
        {
            GSMenuManager.showLevelUpRewards = false;
            // The level-up popup is told to show the rewards for the gained level before it opens.
            var popup = this.popupsManager.GetPopupByType(GSPopup.Type.LevelUp).GetComponent<GSPopupLevelUp>();
            popup.showRewardsForGainedLevel = true;
            this.popupsManager.ShowPopup(GSPopup.Type.LevelUp);
        }

        ShowComic();
    }

    private void Update()
    {
    }

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
        PlayerInfo.InsufficientCurrenciesEvent -= ShowNoMoneyPopup;
	}

    private void ShowComic()
    {
        // A missing comicSeen key reads as 1, so the comic panel opens until the key is stored
        // with another value.
        if (PlayerPrefs.GetInt("comicSeen", 1) == 1)
        {
            this.ShowPanel(MenuPanelType.Comic);
        }
        StartCoroutine(ShowTutorial());
    }

    private IEnumerator ShowTutorial()
    {
        // Polls once per frame and starts the tutorial from its first step only after Comic.seen
        // turns true.
        while (!Comic.seen)
        {
            yield return null;
        }
        instance.tutorialController.PlayTutorial(GSTutorialController.TutorialStep.ClickStart, null);
    }
    
    public void Refresh()
	{
        this.alertShop.SetActive(false);
        this.alertEquipment.SetActive(false);
        this.RefreshAlerts();
    }

	public void ShowPanel(GSMenuManager.MenuPanelType panelType)
	{
        AnalyticsManager.LogAnalyticsActionScreen(panelType);
        // Leaves exactly one of the first END panels active; menuPanels must hold at least END
        // entries, or this loop throws.
        for (var i = 0; i < (int) MenuPanelType.END; i++)
		{
            this.menuPanels[i].gameObject.SetActive(i == (int)panelType);
		}
        this.panelCommonControls.SetSpecialOffersButtonVisibilityForPanel(panelType);
        if (this.backgroundScene != null)
        {
            // The 3D background is hidden for the Map and GameMode panels.
            this.backgroundScene.SetActive((panelType != MenuPanelType.Map) && !(panelType == MenuPanelType.GameMode));
        }
        // With a chapter selected, Main is shown through the story camera; every other case uses
        // the main camera.
        if (panelType == GSMenuManager.MenuPanelType.Main && this.chosenChapter != -1)
        {
            this.cameraMain.gameObject.SetActive(false);
            this.cameraStory.gameObject.SetActive(true);
        }
        else
        {
            this.cameraMain.gameObject.SetActive(true);
            this.cameraStory.gameObject.SetActive(false);
        }
        // The back button is on by default, and only the Main case below can turn it off, when no
        // chapter is selected.
        this.panelCommonControls.SetButtonBackActive(true);
		switch (panelType)
		{
            case MenuPanelType.Main:
            {
                this.panelCommonControls.SetButtonBackActive(this.chosenChapter != -1);
                if (this.chosenChapter != -1)
                {
                    // Tasks is turned on next to Main after the loop above deactivated it.
                    // GetActivePanel still reports Main, because it returns the lowest active
                    // index.
                    var stageDetails = this.menuPanels[(int)MenuPanelType.Tasks].GetComponent<GSPanelTasks>();
                    this.panelCommonControls.SetSpecialOffersButtonVisibilityForPanel(MenuPanelType.Tasks);
                    stageDetails.Setup();
                    stageDetails.gameObject.SetActive(true);
                }
                break;
            }
            case MenuPanelType.GameMode:
            {
                // Every visit to GameMode counts toward the special offers popup.
                this.TryShowingSpecialOffers();
                break;
            }
		    default: break;
		}
        if (panelType == MenuPanelType.Chests)
        {
            // Refresh clears the shop and equipment badges before RefreshAlerts decides the shop
            // badge again.
            this.Refresh();
        }
	}

    public MenuPanelType GetActivePanel()
    {
        // Returns the first active panel in index order, or END when none is active.
        for (var i = 0; i < this.menuPanels.Length; i++)
        {
            if (this.menuPanels[i].gameObject.activeInHierarchy)
            {
                return (GSMenuManager.MenuPanelType)i;
            }
        }
        return GSMenuManager.MenuPanelType.END;
    }

    public GSMenuPanel GetPanel(MenuPanelType type)
    {
        return this.menuPanels[(int) type];
    }
    
	public void ShowPanel(GSMenuPanel panel)
	{
        // A panel that is not in menuPanels is ignored.
        for (var i = 0; i < this.menuPanels.Length; i++)
        {
            if (panel == this.menuPanels[i])
            {
                this.ShowPanel((MenuPanelType)i);
                return;
            }
        }
	}

    public void SelectStage(int stage)
    {
        this.chosenChapter = stage;
        // The chapter object is looked up by id and kept in DWChapters.selectedChapter alongside
        // the id.
        DWChapters.selectedChapter = DWChapters.GetChapterById(this.chosenChapter);
    }

    public void ClearSelectedStage()
    {
        this.chosenChapter = -1;
        DWChapters.selectedChapter = null;
    }

    public int GetChosenChapter()
    {
        return this.chosenChapter;
    }

    public void CheckStageRewards()
    {
        foreach (var stage in DWChapters.GetAllChapters())
        {
            // Each completed chapter whose reward is unclaimed has every reward from GetReward
            // awarded to the player.
            if(stage.isRewardClaimed())
                continue;
            if (stage.isCompleted())
            {
                bool main, free, challenge;
                stage.GetMissionStatus(out main, out free, out challenge);
                foreach (var greward in stage.GetReward())
                {
                    PlayerInfo.Award(greward);
                }
                // The level-completed popup and the claimed mark happen only when the active scene
                // is Menu. The mark is what makes the isRewardClaimed check skip this chapter on
                // later calls.
                if (SceneManager.GetActiveScene().name.Equals("Menu"))
                {
                    this.popupLevelCompleted.Setup(stage);
                    this.popupsManager.ShowPopup(this.popupLevelCompleted.gameObject);
                    stage.SetClaimedReward();
                }
            } 
        }
    }

    public void PlayGame()
    {
        // One energy is spent before anything else; without it, the low-energy popup opens and
        // nothing loads.
        if (!DWEnergyManager.TryUseEnergy(1))
        {
            this.popupsManager.ShowPopup(GSPopup.Type.LowEnergy);
            return;
        }
        PlayerInfo.CheckPendingWeaponUpgrades(false);
        PlayerInfo.CheckPendingPowerupUpgrades(false);
        DWGameLoader.levelToLoad = "Game";
        this.panelLoader.SetActive(true);
        QualitySettings.shadowDistance = 100;
        // levelToLoad and shadowDistance are set before the Loader scene is loaded.
        SceneManager.LoadScene("Loader");
	}

    public void PlaySurvival()
    {
        // The checks run in order: level below 5, then ammo in the bullet slot, then energy. A
        // failed level or ammo check therefore spends no energy.
        if (PlayerInfo.Level < 5)
        {
            this.popupsManager.ShowInfoPopup(Lang.instance.level_too_low, Lang.instance.cant_play_level_too_low, null, null);
            return;
        }
        if (PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, false) == 0)
        {
            this.popupsManager.ShowInfoPopup(Lang.instance.no_ammo_txt, Lang.instance.cant_play_no_ammo, null, null);
            return;
        }
        if (!DWEnergyManager.TryUseEnergy(1))
        {
            this.popupsManager.ShowPopup(GSPopup.Type.LowEnergy);
            return;
        }
        // Unlike PlayGame, this clears the selected chapter before loading.
        DWChapters.selectedChapter = null; 
        DWGameLoader.levelToLoad = "Game";
        PlayerInfo.CheckPendingWeaponUpgrades(false);
        PlayerInfo.CheckPendingPowerupUpgrades(false);
        this.panelLoader.SetActive(true);
        QualitySettings.shadowDistance = 100;
        SceneManager.LoadScene("Loader");
    }

    public void AddCoins(int value)
    {
        PlayerInfo.AddCoins(value);
    }

    public void AddDiamonds(int value)
    {
        PlayerInfo.AddDiamonds(value);
    }

	public void RefreshAlerts()
    {
        // The leaderboards counter is always set to zero. The achievements count is every tier
        // that is unlocked but not yet claimed, across all achievement types.
        this.alertCounterLeaderboards.SetCount(0);
        var alertNumber = 0;
        for (var i = 0; i < (int)Achievements.Type.END; ++i)
        {
            for (var j = 0; j < Achievements.GetNumberOfTiers((Achievements.Type)i); ++j)
            {
                var achievement = Achievements.GetByType((Achievements.Type)i);
                if (achievement.IsUnlocked(j) && !achievement.IsClaimed(j))
                {
                    ++alertNumber;
                }
            }
        }
        this.alertCounterAchievements.SetCount(alertNumber);
        // Each stored level is compared with the level each shop item requires; a missing key
        // reads as 0.
        int weaponLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.W", 0);
        int ammoLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.A", 0);
        int powerupLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.P", 0);
        int supportLevel = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.S", 0);
        foreach (var kv in DWShopInfo.weaponRequiredLevel) // pair.Value - wymagany poziom użytkownika
        {
            // With a stored level of 5 and a player level of 8, an item needing 7 lights the
            // badge, but one needing 3 or 10 does not.
            if ((kv.Value > weaponLevel) && (kv.Value <= PlayerInfo.Level))
            {
                // This method only ever turns the shop badge on; Refresh is what clears it first.
                this.alertShop.SetActive(true);
            }
        }

        foreach (var kv in DWShopInfo.bulletRequiredLevel) // pair.Value - wymagany poziom użytkownika
        {
            if ((kv.Value > ammoLevel) && (kv.Value <= PlayerInfo.Level))
            {
                this.alertShop.SetActive(true);
            }
        }

        foreach (var kv in DWShopInfo.powerupRequiredLevel) // pair.Value - wymagany poziom użytkownika
        {
            if ((kv.Value > powerupLevel) && (kv.Value <= PlayerInfo.Level))
            {
                this.alertShop.SetActive(true);
            }
        }

        foreach (var kv in DWShopInfo.supportRequiredLevel) // pair.Value - wymagany poziom użytkownika
        {
            if ((kv.Value > supportLevel) && (kv.Value <= PlayerInfo.Level))
            {
                this.alertShop.SetActive(true);
            }
        }

        var requiredCrystalsForCommonChest = DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common];
        // The chest badge needs the player's crystals (PlayerInfo.Diamonds) to reach the common
        // chest's crystal price while lastPlayerCrystals stays below that price.
        this.alertChests.SetActive(lastPlayerCrystals < requiredCrystalsForCommonChest && PlayerInfo.Diamonds >= requiredCrystalsForCommonChest);
    }

    public void ShowNoMoneyPopup()
    {
        this.popupsManager.ShowPopup(GSPopup.Type.NoMoney);
    }

	public void TryShowingSpecialOffers()
	{
		// Each call counts; the offers popup appears at a count of exactly 3, and the count is reset to 0.
		PlayerInfo.IncrementSpecialCount();
		if (PlayerInfo.GetSpecialCount() == 3)
		{
			this.popupsManager.ShowPopup(GSPopup.Type.SpecialOffers);
			PlayerInfo.SetSpecialCount(0);
		}
	}

    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        PlayerPrefs.DeleteAll();
    }

    public void AddExperience(int value)
    {
        PlayerInfo.AddXP(value);
    }

    public void OnClickMagicalMysteryButton()
    {
    }
}
