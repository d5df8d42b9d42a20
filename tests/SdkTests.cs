/*
 * Drives the ad, Facebook and real-money purchase wrappers from the Menu scene and checks the
 * static state they expose: the video result and the reloaded ad unit, both login flags after each
 * call, and unchanged coins and crystals after an unpaid buy.
 */
using UnityEngine;
using Xunit;

/// <summary>The game's doors to the outside SDKs, over their stand-ins.</summary>
public class SdkTests : TestBase
{
    [Fact]
    public void ARewardedVideoWatchedToTheEndAnswersTrueAndTheNextOneLoads()
    {
        Open("Menu", 5);
        var loaded = new System.Collections.Generic.List<string>();
        System.Action<string> onLoaded = loaded.Add;
        MoPubManager.onRewardedVideoLoadedEvent += onLoaded;
        bool? watched = null;
        AdManager.ShowVideo(result => watched = result);
        // The callback has not run yet; the result arrives only once frames are run.
        Assert.Null(watched);
        Engine.Run(10);
        // The handler comes off the static event before any assert, so a failing check cannot
        // leave it attached for later tests.
        MoPubManager.onRewardedVideoLoadedEvent -= onLoaded;
        Assert.True(watched);
        Assert.Contains(AdManager.videoAdUnitId, loaded);
    }

    [Fact]
    public void FacebookLogsInAndOut()
    {
        Open("Menu");
        FacebookController.LogIn();
        Assert.True(FacebookController.IsLoggedIn());
        Assert.True(FacebookController.logInStatus);

        FacebookController.LogOut();
        Assert.False(FacebookController.IsLoggedIn());
        Assert.False(FacebookController.logInStatus);
    }

    [Fact]
    public void ARealMoneyBuyAwardsNothing()
    {
        Open("Menu");
        int coins = PlayerInfo.Coins, crystals = PlayerInfo.Diamonds;
        DWPurchaseManager.Buy("purchase.crystals1");
        Engine.Run(5);
        Assert.Equal((coins, crystals), (PlayerInfo.Coins, PlayerInfo.Diamonds));
        Assert.False(GSMenuManager.instance.popupsManager.IsAnyPopupVisible());
    }
}
