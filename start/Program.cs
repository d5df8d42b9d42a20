// The start: does the engine's part. It registers the build's scenes (Scenes.cs), opens the boot
// scene and runs the player loop until Application.Quit or the frame limit, printing the log. With
// --play it goes on as a player: pages through a new profile's comic, Play in the menu (choosing a stage
// on the map when none is chosen), then in the run it holds the fire button (for --fire seconds); the
// run's end is logged with its distance, coins and kills.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        int frames = 600;
        string prefs = "profile.prefs";
        bool play = false;
        for (int i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--frames": frames = int.Parse(args[++i]); break;
                case "--prefs": prefs = args[++i]; break;
                case "--play": play = true; break;
                case "--fire": fireFor = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture); break;
                default:
                    Console.Error.WriteLine("usage: start [--frames N] [--prefs FILE] [--play [--fire SECONDS]]");
                    return 2;
            }
        }
        PlayerPrefs.FilePath = prefs;
        Scenes.Register();
        Engine.OpenScene(Scenes.Boot);
        if (!play) Engine.Run(frames);
        for (int f = 0; play && f < frames && !Engine.QuitRequested; f++)
        {
            Engine.Step();
            Play();
        }
        PlayerPrefs.Save();
        Console.WriteLine("[start] scene \"" + SceneManager.GetActiveScene().name + "\" after " + Time.frameCount + " frames" + (Engine.QuitRequested ? " (quit)" : "")
            + (GSMenuManager.instance ? ", menu panel " + GSMenuManager.instance.GetActivePanel() : ""));
        return Engine.Exceptions.Count == 0 ? 0 : 1;
    }

    static GSMenuManager.MenuPanelType? shown;
    static int shownFor;
    static GameController run;
    static ButtonPress fire;
    static float fireFor = float.MaxValue;
    static int ended;
    static readonly System.Collections.Generic.Dictionary<GSTutorialController.TutorialStep, (GSMenuManager.MenuPanelType panel, string button)> tutorialPanels =
        new System.Collections.Generic.Dictionary<GSTutorialController.TutorialStep, (GSMenuManager.MenuPanelType, string)>
    {
        [GSTutorialController.TutorialStep.ClickUpgradeFirstWeapon] = (GSMenuManager.MenuPanelType.Shop, "ButtonShop"),
        [GSTutorialController.TutorialStep.ClickFinishUpgrading] = (GSMenuManager.MenuPanelType.Shop, "ButtonShop"),
        [GSTutorialController.TutorialStep.ClickAmmoPanel] = (GSMenuManager.MenuPanelType.Shop, "ButtonShop"),
        [GSTutorialController.TutorialStep.ClickBuyAmmoCoins] = (GSMenuManager.MenuPanelType.Shop, "ButtonShop"),
        [GSTutorialController.TutorialStep.ClickClaimCrystals] = (GSMenuManager.MenuPanelType.Achievements, "ButtonAchievements"),
        [GSTutorialController.TutorialStep.ClickConfirmChestPurchase] = (GSMenuManager.MenuPanelType.Chests, "ButtonChests"),
    };

    /// <summary>One frame of the player: a press on the menu panel shown, fire held in the run, the run's end reported.</summary>
    static void Play()
    {
        var menu = GSMenuManager.instance;
        shownFor = menu && shown == menu.GetActivePanel() ? shownFor + 1 : 0;
        shown = menu ? menu.GetActivePanel() : null;
        var tutorial = GSTutorialController.instance;
        // Every half second in the menu, unless a hint shows, the player presses: OK on a chest's popup; during the
        // tutorial's menu part, its panel's button on Main (back to Main first) and a chest there; else the comic's
        // next page, Play, Story, the last open stage on the map, or back.
        if (menu && shownFor % 30 == 29 && !(tutorial && tutorial.IsTutorialActive()) && SceneManager.GetActiveScene().name == "Menu")
        {
            var panel = menu.GetPanel(shown.Value).transform;
            var chests = menu.popupsManager.GetPopupByType(GSPopup.Type.Chests).transform;
            var chosen = shown == GSMenuManager.MenuPanelType.Map ? "Stage" + DWChapters.GetLastUnlocked() : null;
            var back = GameObject.Find("ButtonBack")?.transform;
            var press = chests.gameObject.activeSelf ? chests.Find("ButtonOK")
                : tutorialPanels.TryGetValue(tutorial.GetCurrentStep(), out var wanted) ? (shown == wanted.panel ? panel.Find("ButtonBuyCommon") : shown == GSMenuManager.MenuPanelType.Main ? panel.Find(wanted.button) : back)
                : panel.GetComponentsInChildren<Button>().FirstOrDefault(b => b.name == "ButtonNextPage" || b.name == "ButtonPlay" || b.name == "ButtonStory" || b.transform.parent.name == chosen)?.transform ?? back;
            if (press == null || !press.gameObject.activeInHierarchy) return;
            Console.WriteLine("[start] presses " + (press.parent.name == chosen ? chosen : press.name) + " on " + shown + (tutorial.IsTutorialInProgress() ? " (tutorial: " + tutorial.GetCurrentStep() + ")" : ""));
            press.GetComponent<Button>().Press();
        }
        // A hint of the tutorial is tapped away, or its target pressed.
        if (tutorial && tutorial.IsTutorialActive() && Time.frameCount % 30 == 0)
        {
            if (tutorial.GetObjectCopy()) tutorial.GetObjectCopy().GetComponent<Button>().Press();
            else Input.FeedMouse(Vector3.zero, true);
        }
        if (Time.frameCount % 30 == 1) Input.FeedMouse(Vector3.zero, false);
        var game = GameController.instance;
        if (game && game != run && game.IsPlaying())
        {
            run = game;
            fire = GameObject.Find("FirePrimary").GetComponent<ButtonPress>();
            fire.OnPointerDown(new UnityEngine.EventSystems.PointerEventData(null));
        }
        if (fire && run && run.GetRunTimer().time >= fireFor && GSTutorialController.IsTutorialFinished())
        {
            fire.OnPointerUp(new UnityEngine.EventSystems.PointerEventData(null));
            fire = null;
        }
        if (run && run == game && !game.IsPlaying())
        {
            var end = game.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).GetComponent<GSPopupCommon>().textTitle.text;
            Console.WriteLine("[start] run ended (" + end + ") after " + (SceneManager.GetActiveScene().buildIndex == 4 ? GameController.TimeCache : game.GetRunTimer().time).ToString("0.0") + " s: distance " + game.DistanceTravelled
                + ", coins " + game.GetMultipliedCoinsThisRun() + ", kills " + game.zombiesKilledThisRun);
            ended = Time.frameCount;
            run = null;
        }
        // Two seconds after a run's end the player quits it, back to the menu.
        if (ended > 0 && Time.frameCount == ended + 120)
            game?.popupsManager.GetPopupByType(GSPopup.Type.RunFinished).transform.Find("ButtonQuit").GetComponent<Button>().Press();
    }
}
