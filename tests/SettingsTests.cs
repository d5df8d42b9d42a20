using System.IO;
using UnityEngine;
using Xunit;
using UIButton = UnityEngine.UI.Button;
using P = GSMenuManager.MenuPanelType;

/// <summary>The Menu scene's settings pane: its buttons, and its volume sliders touched as on a device.</summary>
public class SettingsTests : TestBase
{
    static GSMenuPanel Settings => GSMenuManager.instance.GetPanel(P.Settings);
    static DWSettingsPane Pane => Settings.GetComponent<DWSettingsPane>();

    /// <summary>A launch past the comic and the tutorial, then Settings on Main.</summary>
    static void OpenSettings()
    {
        PlayerPrefs.SetInt("comicSeen", 0);
        PlayerPrefs.SetInt("tutorialStep", (int)GSTutorialController.TutorialStep.END);
        Open("Menu");
        GSMenuManager.instance.GetPanel(P.Main).transform.Find("ButtonSettings").GetComponent<UIButton>().Press();
    }

    static void Press(string button) => Settings.transform.Find(button).GetComponent<UIButton>().Press();

    /// <summary>A finger on the slider (up the screen by the given pixels), for one frame.</summary>
    static void Touch(string slider, TouchPhase phase, float up = 0)
    {
        var at = Camera.main.WorldToScreenPoint(Settings.transform.Find(slider).position);
        Input.FeedTouch(new Touch { position = new Vector2(at.x, at.y + up), phase = phase });
        Engine.Step();
    }

    [Fact]
    public void SettingsSurviveARestart()
    {
        var file = Path.GetTempFileName();
        PlayerPrefs.FilePath = file;
        OpenSettings();
        Press("ButtonQuality");
        Assert.Equal(Lang.instance.graphicsLow, Pane.textGraphics.text);
        // A drag held past a tap's time sets the volume by the finger's height on the slide area.
        Touch("MusicSlider", TouchPhase.Began);
        for (int i = 0; i < 15; i++) Touch("MusicSlider", TouchPhase.Stationary);
        Touch("MusicSlider", TouchPhase.Moved, 15);
        Touch("MusicSlider", TouchPhase.Ended, 15);
        Assert.Equal((0.75f, true), (Options.MusicVolume, DWSettings.music_on));
        Input.PressKey(KeyCode.Escape);
        Engine.Step();
        Assert.Equal(P.Main, GSMenuManager.instance.GetActivePanel());

        Options.musicVolumeRaw = 1f;
        PlayerPrefs.FilePath = file;
        DWSettings.Load();
        File.Delete(file);
        Assert.Equal((0.75f, DWSettings.Quality.Low), (Options.musicVolumeRaw, DWSettings.graphics));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheSettingsPaneMutesMusicByATapAndLogsIntoFacebook()
    {
        OpenSettings();
        float volume = Options.MusicVolume;
        Touch("MusicSlider", TouchPhase.Began);
        Touch("MusicSlider", TouchPhase.Ended);
        Assert.Equal(0f, Options.MusicVolume);
        Assert.True(Pane.imageMusicOff.gameObject.activeSelf);
        Touch("MusicSlider", TouchPhase.Began);
        Touch("MusicSlider", TouchPhase.Ended);
        Assert.Equal(volume, Options.MusicVolume);

        Press("ButtonFacebook");
        Engine.Run(3);
        Assert.Equal(Lang.instance.on, Pane.textFacebook.text);
        Press("ButtonFacebook");
        Engine.Run(3);
        Assert.Equal(Lang.instance.off, Pane.textFacebook.text);
        Assert.Empty(Engine.Exceptions);
    }
}
