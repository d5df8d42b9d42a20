// Stand-in for the MoPub ads SDK (4.x): nothing is fetched and an ad is always there. A request reports
// "loaded" on the next frame; showing an interstitial reports "shown", showing a rewarded video reports
// "shown" (watched to the end) and then "closed" on the frames after, through MoPubManager's events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubMediationSetting : Dictionary<string, object>
{
    public MoPubMediationSetting(string adVendor) { Add("adVendor", adVendor); }
}

public static class MoPub
{
    public static void loadInterstitialPluginsForAdUnits(string[] adUnitIds) { }
    public static void loadRewardedVideoPluginsForAdUnits(string[] adUnitIds) { }
    public static void initializeRewardedVideo() { }

    public static void requestInterstitialAd(string adUnitId, string keywords = "") =>
        MoPubManager.Later(() => MoPubManager.onInterstitialLoadedEvent?.Invoke(adUnitId));

    public static void showInterstitialAd(string adUnitId)
    {
        Debug.Log("[MoPub] interstitial " + adUnitId);
        MoPubManager.Later(() => MoPubManager.onInterstitialShownEvent?.Invoke(adUnitId));
    }

    public static void requestRewardedVideo(string adUnitId, List<MoPubMediationSetting> mediationSettings = null, string keywords = null,
        double latitude = 99999, double longitude = 99999, string customerId = null) =>
        MoPubManager.Later(() => MoPubManager.onRewardedVideoLoadedEvent?.Invoke(adUnitId));

    public static bool hasRewardedVideo(string adUnitId) => true;

    public static void showRewardedVideo(string adUnitId)
    {
        Debug.Log("[MoPub] rewarded video " + adUnitId);
        MoPubManager.Later(() => MoPubManager.onRewardedVideoShownEvent?.Invoke(adUnitId),
            () => MoPubManager.onRewardedVideoClosedEvent?.Invoke(adUnitId));
    }
}

/// <summary>The SDK's event object; here also the hidden runner that raises each pending event on its own frame.</summary>
public class MoPubManager : MonoBehaviour
{
    public static Action<string> onInterstitialLoadedEvent, onInterstitialFailedEvent, onInterstitialShownEvent;
    public static Action<string> onRewardedVideoLoadedEvent, onRewardedVideoFailedEvent, onRewardedVideoFailedToPlayEvent,
        onRewardedVideoExpiredEvent, onRewardedVideoShownEvent, onRewardedVideoClosedEvent;

    static MoPubManager runner;
    static readonly Queue<Action> pending = new Queue<Action>();

    internal static void Later(params Action[] steps)
    {
        if (runner == null)
        {
            pending.Clear();
            var go = new GameObject("MoPubManager");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<MoPubManager>();
        }
        foreach (var step in steps) pending.Enqueue(step);
    }

    void Update()
    {
        if (pending.Count > 0) pending.Dequeue()();
    }
}
