/*
 * Checks text lookup: a LocalizedText built with a key, a GetLocalizedString on a TextMesh, a
 * LevelReward's printed form and the Loader's tip, each compared with the strings the locale
 * gives.
 */
using MIVEFEN.F260.i18n;
using UnityEngine;
using Xunit;

public class TextTests : TestBase
{
    static LocalizedText Label(string key)
    {
        LocalizedText text = null;
        Engine.Build(() => { text = new GameObject(key).AddComponent<LocalizedText>(); text.key = key; });
        return text;
    }

    [Fact]
    public void LocalizedTextShowsTheLocaleEntryAndNothingForAnUnknownKey()
    {
        Assert.Equal("Time Over", Label("TimeOver").text);
        // An unknown key yields an empty string, not the key itself.
        Assert.Equal("", Label("NoSuchKey").text);
    }

    [Fact]
    public void GameOverLabelFollowsItsLocalizedString()
    {
        GetLocalizedString label = null;
        Engine.Build(() => { var go = new GameObject("finish"); go.AddComponent<TextMesh>(); label = go.AddComponent<GetLocalizedString>(); });
        label.text = LocalizedString.TimeOver;
        // The TextMesh is set from the localized value first; a frame then runs, and the
        // component's own update must leave the same English text.
        label.GetComponent<TextMesh>().text = label.text.ToString(); // as GameOverPane does
        Engine.Step();
        Assert.Equal("Time Over", label.GetComponent<TextMesh>().text);
    }

    [Fact]
    public void LevelRewardNamesItsRewardAndTheEnergy()
    {
        var reward = new LevelReward(LevelRewardType.BulletsExplo, 200, 10);
        Assert.Equal("200 Explosive Bullets\n10 Energy", reward.ToPrintableString());
    }

    [Fact]
    public void TheLoaderShowsOneOfTheTips()
    {
        // The Loader needs a level to load; one frame is enough for it to pick a tip, which must
        // be one of Lang's tips.
        DWGameLoader.levelToLoad = "Menu";
        Open("Loader", 1);
        Assert.Contains(Object.FindObjectOfType<DWGameLoader>().tips.text, Lang.instance.tips);
    }
}
