/*
 * Holds the in-game UI and turns its buttons into GameController calls. It is a singleton set in
 * Awake, shows the run timer each frame, and drives pause, resume, retry and quit. Quitting shows
 * the loading screen, waits, closes the run and returns to the menu, either at once or after an
 * ad. A coroutine also loads the menu five seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GSUIController : MonoBehaviour
{
    public static GSUIController instance;
    public GameController gameController;
    public GSJoystick joystick;
    public GSPopupsManager popupsManager;
    public GameObject loadingScreen;
    public GameObject buttonPauseContinue;
    
    public RunTimer runTimer;
    public Text textRunTimer;

    void Awake() {
        instance = this;
    }

    void Update() {
        float time = runTimer.GetTime();
        // Format ###0.0 keeps one decimal, e.g. 12.345 shows as 12.3 and 0.04 as 0.0.
        textRunTimer.text = time.ToString("###0.0");
    }

    public void QuitGame() {
        // WaitForSeconds counts scaled time, so the quit coroutine would stall with timeScale at
        // 0.
        Time.timeScale = 1.0f;
        StartCoroutine(QuitGameC());
    }

    IEnumerator QuitGameC() {
        // Captured before try mode is deactivated below, for choosing the menu pane later.
        bool wasTryMode = TryModeInfo.tryModeActive;
        loadingScreen.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        gameController.AccountRunData(false);
        gameController.FinishRun(false);
        if (TryModeInfo.tryModeActive) {
            TryModeInfo.Deactivate();
        }
        QualitySettings.shadowDistance = 5.0f;

        // Started before the branch so the menu load does not depend on an ad closing.
        StartCoroutine(ForceReturn());

        // During the tutorial the menu controller plays it and no scene is loaded here.
        if(TutorialManager.currentState == TutorialState.InProgress) {
            DWMenuController.instance.PlayTutorial();
        } else if(DWRaterManager.willRate == false && AdManager.isVideoReady()) {
            if(wasTryMode) {
                DWMenuController.backFromGameTo = MenuPane.Shop;
                AdManager.onAdClose = delegate() {
                    SceneManager.LoadScene("Menu");
                };
                AdManager.ForceShowAd();
            } else if (GameController.instance.survivalMode) {
                DWMenuController.backFromGameTo = MenuPane.Home;
                AdManager.onAdClose = delegate () {
                    SceneManager.LoadScene("Menu");
                };
                AdManager.ForceShowAd();
            } else {
                DWMenuController.backFromGameTo = MenuPane.Story;
                AdManager.onAdClose = delegate () {                    
                    SceneManager.LoadScene("Menu");
                };
                AdManager.ForceShowAd();
            }
        } else {
            // Without an ad the menu loads at once; here survival mode takes precedence over try
            // mode for the pane.
            if(GameController.instance.survivalMode) {
                DWMenuController.backFromGameTo = MenuPane.Home;
            } else if(wasTryMode) {
                DWMenuController.backFromGameTo = MenuPane.Shop;
            } else if(!GameController.instance.survivalMode) {
                DWMenuController.backFromGameTo = MenuPane.Story;
            }

            SceneManager.LoadScene("Menu");
        }

        yield return null;
    }

    IEnumerator ForceReturn() {
        yield return new WaitForSeconds(5.0f);
        // The menu is loaded here, so an ad closing later must not load it again.
        AdManager.onAdClose = null;
        DWChapters.selectedChapter = null;
        SceneManager.LoadScene("Menu");

    }

    /// <summary>
    /// Only pauses if the controller allows it; the pause screen reuses the game over popup.
    /// </summary>
    public void PauseGame() {
        if (gameController.CanBePaused()) {
            gameController.PauseGame();
            OnGamePaused();            
        }
    }

    public void OnGamePaused() {
        ToggleGameUI(false);
        int commonCoins = gameController.GetMultipliedCoinsThisRun();
        int specialCoins = gameController.GetMultipliedSpecialCoinsCollected();
        int distance = gameController.DistanceTravelled;
        int points = GameHelper.CalcPoints(gameController.GetMultipliedCoinsThisRun(), gameController.DistanceTravelled, false);
        int kills = gameController.zombiesKilledThisRun;
        popupsManager.ShowGameOverpopup(commonCoins, specialCoins, distance, points, kills, false, true);
        buttonPauseContinue.SetActive(true);
        // The joystick may be unassigned; when present its stick is reset on pause.
        if (joystick != null) {
            joystick.ResetStickPosition();
        }
    }

    public void OnGameResumed() {
        ToggleGameUI(true);
        buttonPauseContinue.SetActive(false);
        popupsManager.HideAllPopups();
    }

    public void ResumeGame() {
        Time.timeScale = 1.0f;
        gameController.UnpauseGameAfterCountDown();
        OnGameResumed();
    }

    public void PlayGame() {
        ToggleGameUI(true);
        gameController.StartGame();
    }

    /// <summary>
    /// Closes the current run and unpauses, then spends 1 energy and reloads through scene index 3,
    /// telling DWGameLoader which level to load. That level is Boss_Prefab for a boss level with no
    /// chapter selected, otherwise Game. Non-boss retries load asynchronously behind the loading
    /// screen. With no energy it throws, after the run has already been closed.
    /// </summary>
    public void RetryGame() {
        Time.timeScale = 1.0f;
        PlayerControl.instance.Respawn();
        gameController.FinishRun(false);
        buttonPauseContinue.SetActive(false);
        popupsManager.HideAllPopups();
        gameController.UnpauseGame();
        Scene scene = SceneManager.GetActiveScene();
        // A boss level is recognised by comparing the active scene's build index with the VUScenes
        // entry.
        bool isBossLevel = scene.buildIndex == (int)AssetBundles.VUScenes.Scene.dw_arena_level_boss;
        if (DWEnergyManager.TryUseEnergy(1)) {
            if (isBossLevel) {
                if (DWChapters.selectedChapter == null) {
                    DWGameLoader.levelToLoad = "Boss_Prefab";
                    SceneManager.LoadScene(3);
                } else {
                    DWGameLoader.levelToLoad = "Game";
                    SceneManager.LoadScene(3);
                }

            } else {
                loadingScreen.SetActive(true);
                DWGameLoader.levelToLoad = "Game";
                SceneManager.LoadSceneAsync(3);
            }
        } else {
            throw new NotImplementedException("There is no energy, the RetryGame call shouldn't be possible.");
        }
    }

    public void ToggleGameUI(bool value) {
    }
}
