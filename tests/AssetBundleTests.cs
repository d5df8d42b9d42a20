using System.Collections.Generic;
using System.IO;
using MIVEFEN.AssetBundles;
using UnityEngine;
using Xunit;

public class AssetBundleTests : TestBase
{
    /// <summary>The manager fetches its server config, here from a local file.</summary>
    static void DownloadConfig(string json)
    {
        var file = Path.GetTempFileName();
        File.WriteAllText(file, json);
        AssetBundleManager.ConfigURL = "file://" + file;
        var routine = AssetBundleManager.DownloadConfigFile();
        // Drains the routine on the spot, so the config is in place before the test reads it.
        while (routine.MoveNext()) { }
        File.Delete(file);
    }

    [Fact]
    public void SavedConfigIsMergedOverTheBuiltinOneAndRoundTrips()
    {
        // The saved text sets isBeingDownloaded, which must come out false on load and be left out
        // of ToJson.
        const string saved = "{\"altfonts\":{\"version\":2,\"url\":\"fonts.bundle\"},\"extra\":{\"version\":1,\"tags\":[\"fx\"],\"isBeingDownloaded\":true}}";
        DownloadConfig(saved);

        Assert.Equal(saved, PlayerPrefs.GetString("AssetBundleConfig"));
        Assert.Equal("fonts.bundle", AssetBundleManager.GetBundleInfo("altfonts").url);
        // "manifest" is not in the saved text, so it can only come from the built-in config under
        // it.
        Assert.NotNull(AssetBundleManager.GetBundleInfo("manifest"));
        Assert.Equal(new List<string> { "extra" }, AssetBundleManager.GetBundleIdsByTag("fx"));
        Assert.False(AssetBundleManager.GetBundleInfo("extra").isBeingDownloaded);

        var config = AssetBundleConfig.FromJson(saved);
        config["extra"].isBeingDownloaded = true;
        var json = config.ToJson();
        Assert.DoesNotContain("isBeingDownloaded", json);
        Assert.Equal(json, AssetBundleConfig.FromJson(json).ToJson());
    }

    [Fact]
    public void UnreachableBundleEndsWithAnError()
    {
        // A name under the reserved .invalid domain never resolves, so the download has to fail.
        DownloadConfig("{\"remote\":{\"version\":1,\"url\":\"http://bundles.invalid/remote\"}}");
        StaticCoroutineAnchor.instance = new GameObject("anchor").AddComponent<StaticCoroutineAnchor>();
        bool done = false;

        // The callback has to run on failure too, or done stays false.
        AssetBundleManager.LoadAssetBundle("remote", () => done = true);
        Engine.Run(5);

        Assert.True(done);
        Assert.Null(AssetBundleManager.GetAssetBundle("remote"));
        Assert.Contains("remote ERROR", AssetBundleManager.GetHistoryString());
    }

    [Fact]
    public void ACancelledBundleStaysUnloadedThoughItWasAskedForTwice()
    {
        DownloadConfig("{\"fx\":{\"version\":1,\"isLocal\":true}}");
        StaticCoroutineAnchor.instance = new GameObject("anchor").AddComponent<StaticCoroutineAnchor>();
        var file = Path.Combine(Resources.Folder, "AssetBundles", "LocalBundles", "fx.bytes");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, "bundle");

        // Asked for twice and cancelled before any frame runs; the cancel has to hold for both
        // requests.
        AssetBundleManager.LoadAssetBundle("fx");
        AssetBundleManager.LoadAssetBundle("fx");
        AssetBundleManager.CancelDownload("fx");
        Engine.Run(3);
        File.Delete(file);

        Assert.Null(AssetBundleManager.GetAssetBundle("fx"));
        Assert.Contains("fx ERROR: Cancelled", AssetBundleManager.GetHistoryString());
    }
}
