using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new start of the app: empty PlayerPrefs but for the comic seen (a comic test deletes that), no Facebook
/// session, a fresh scene, and the set-up that the game does once per process ready to run again.
/// </summary>
public abstract class TestBase : IDisposable
{
    /// <summary>The crystals a new profile starts with.</summary>
    protected static int StartCrystals => DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common];

    protected TestBase()
    {
        Engine.Reset();
        PlayerPrefs.FilePath = null;
        PlayerPrefs.DeleteAll();
        Stats.Reset();
        PlayerInfo.Load();
        DWEquipmentManager.Load();
        HardwareBackHandler.Reset();
        PlayerPrefs.SetInt("comicSeen", 0);
        Facebook.Unity.FB.LogOut();
        foreach (var (type, name) in new[] { (typeof(PersistentAnchor), "created"), (typeof(Global), "initialized"), (typeof(DWEnergyManager), "initialized"), (typeof(DWEnergyManager), "_refillC"),
            (typeof(EscapeListener), "created"), (typeof(EscapeListener), "EscapeEvent"), (typeof(Comic), "_comicSeen"), (typeof(DWRaterManager), "initialized"), (typeof(DWRaterManager), "tried"), (typeof(DWRaterManager), "playCountThisSession"),
            (typeof(Leaderboards), "isLoggedIn"), (typeof(Leaderboards), "isInitialized"), (typeof(GSMenuManager), "panelAtLaunch"), (typeof(GSMenuManager), "showRater"), (typeof(GSMenuManager), "showLevelUpRewards"), (typeof(DWMenuController), "backFromGameTo"), (typeof(DWSupportManager), "infiniteAmmoTimeLimit") })
        {
            var field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        }
        (AdManager.gameCount, AdManager.lastShownAtCount, AdManager.onAdClose) = (0, -1, null);
        // Static fields back to their start values (TutorialManager back to not loaded).
        foreach (var (type, name, value) in new (Type, string, object)[] { (typeof(AdManager), "canShowIngameAd", true), (typeof(AdManager), "cooldownVideoAds", default(DateTime)), (typeof(AdManager), "lastVideoSeenTime", default(DateTime)),
            (typeof(TutorialManager), "_currentState", TutorialState.Uninitialized), (typeof(TutorialManager), "dataLoaded", false), (typeof(TutorialManager), "tutorialPages", null), (typeof(TutorialManager), "_canEscape", false) })
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
        TryModeInfo.Deactivate();
        DWChapters.selectedChapter = null;
        Scenes.Register();
    }

    /// <summary>Opens a scene of the build as the start registers it and runs its first frames.</summary>
    protected static void Open(string scene, int frames = 2)
    {
        Engine.OpenScene(scene);
        Engine.Run(frames);
    }

    /// <summary>Starts a run as the menu does: the Loader loads the Game scene; returns once the run plays.</summary>
    protected static GameController StartGame()
    {
        DWGameLoader.levelToLoad = "Game";
        Engine.OpenScene("Loader");
        RunUntil(() => GameController.instance && GameController.instance.IsPlaying());
        return GameController.instance;
    }

    /// <summary>Puts the stage's finish gate on the robot, as a boss stage's street ends; returns once the arena's run plays.</summary>
    protected static GameController EnterTheArena()
    {
        GameController.instance.townBuilder.roadSegmentManager.lastSegmentPool.GetItem<RoadSegment>(0).GetComponentInChildren<WinTrigger>().transform.position = PlayerControl.instance.player.position;
        RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Boss_Prefab" && GameController.instance && GameController.instance.IsPlaying());
        return GameController.instance;
    }

    /// <summary>Runs frames until done holds, failing after the given number or on an exception in the game.</summary>
    protected static void RunUntil(Func<bool> done, int frames = 3600)
    {
        for (int i = 0; !done(); i++)
        {
            Assert.True(i < frames, "not reached in " + frames + " frames");
            Engine.Step();
        }
        Assert.Empty(Engine.Exceptions);
    }

    public virtual void Dispose() => Engine.Reset();
}
