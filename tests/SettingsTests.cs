using System.IO;
using UnityEngine;
using Xunit;

public class SettingsTests : TestBase
{
    [Fact]
    public void SettingsSurviveARestart()
    {
        var file = Path.GetTempFileName();
        PlayerPrefs.FilePath = file;
        Options.MusicVolume = 0.3f;
        DWSettings.music_on = false;

        Options.musicVolumeRaw = 1f;
        PlayerPrefs.FilePath = file;
        DWSettings.Load();

        Assert.Equal(0.3f, Options.musicVolumeRaw);
        Assert.False(DWSettings.music_on);
        Assert.Equal(0f, Options.MusicVolume);
        File.Delete(file);
    }
}
