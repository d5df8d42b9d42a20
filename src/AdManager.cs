/*
 * Keeps one persistent ad component that requests, tracks and shows two interstitial slots (entry
 * and in-game) and one rewarded video slot through the ad SDK, and limits how often counted videos
 * may be watched. Awake restores the saved video counters, hooks SDK events when ads are enabled,
 * requests all three slots, and asks again for missing interstitials when the network returns. A
 * request sets an Init flag, a matching load event turns it into a Ready flag, and a show method
 * clears it. Callers set the one-shot onAdClose before a show call; most refusals call and clear
 * it at once, while a shown ad calls it from the shown or closed handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	/// <summary>
	/// Set only by CreateInstance; the static show methods dereference it, so CreateInstance must
	/// run before them.
	/// </summary>
	public static AdManager instance;
	/// <summary>
	/// One-shot: each path that calls it also sets it to null, so a caller must set it again before
	/// every show.
	/// </summary>
	public static Action onAdClose;
	/// <summary>
	/// One-shot handler run and cleared when an interstitial fails to load.
	/// </summary>
	public static Action failedEvent;
	public static Action onAdLoaded;
	public static string interstitialEntryAdUnitId = "YOUR_ENTRY_INTERSTITIAL_AD_UNIT_ID";
	public static string interstitialInGameAdUnitId = "YOUR_INGAME_INTERSTITIAL_AD_UNIT_ID";
	public static string videoAdUnitId = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";
	public static float entryInterstitialDelay = 1.5f;
	public static float inGameInterstitialDelay = 1.5f;
	/// <summary>
	/// Starts at -1 with gameCount at 0, so CheckCounter first returns true at gameCount 1.
	/// </summary>
	public static int lastShownAtCount = -1;
	private const string ADS_ENABLED_KEY = "ae59a548f72de626b5531999777a5b0b";
	private static bool videoAdStarted;
	public static int gameCount = 0;
	private static bool isInterstitialEntryReady = false;
	private static bool isInterstitialEntryInit = false;
	private static bool isInterstitialInGameReady = false;
	private static bool isInterstitialInGameInit = false;
	/// <summary>
	/// UTC time until which counted videos are refused; the default value lets them play.
	/// </summary>
	private static DateTime cooldownVideoAds;
	/// <summary>
	/// UTC time after which numberAdsSeen goes back to 0.
	/// </summary>
	private static DateTime lastVideoSeenTime;
	/// <summary>
	/// Counted views in the current window; reaching 3 starts the cooldown.
	/// </summary>
	private static int numberAdsSeen;
	private static bool canWatchVideoAds;
	/// <summary>
	/// False for 120 seconds after an in-game interstitial is shown.
	/// </summary>
	private static bool canShowIngameAd = true;
	/// <summary>
	/// Starts false, so the first report of an available network triggers a re-request.
	/// </summary>
	private static bool previousNetworkState;

	/// <summary>
	/// Does nothing if an instance exists; parenting under PersistentAnchor keeps the object across
	/// scene loads.
	/// </summary>
	public static void CreateInstance()
	{
		if (instance != null) return;
		GameObject go = new GameObject();
		go.name = "AdManager";
		go.transform.parent = PersistentAnchor.Get();
		instance = go.AddComponent<AdManager>();
	}

	/// <summary>
	/// Load runs first so the counters are restored before any video check. Events are hooked only
	/// if ads are enabled when Awake runs, but the three requests are sent either way.
	/// </summary>
	private void Awake()
	{
		numberAdsSeen = 0;
		canWatchVideoAds = true;
		Load();
		DontDestroyOnLoad(gameObject);
		if (AdsEnabled)
		{
			MoPubManager.onInterstitialFailedEvent += InterstitialReceiveFailed;
			MoPubManager.onInterstitialLoadedEvent += InterstitialAdReceived;
			MoPubManager.onInterstitialShownEvent += InterstitialAdClosed;
			// Video handlers are attached to the interstitial events here, so an interstitial load
			// failure also schedules RequestVideoAd after 60 seconds.
			MoPubManager.onInterstitialLoadedEvent += VideoAdReceived;
			MoPubManager.onInterstitialFailedEvent += VideoAdReceiveFailed;
			MoPubManager.onRewardedVideoClosedEvent += VideoInterstitialAdClosed;
			MoPubManager.onRewardedVideoShownEvent += VideoAdFinished;

			MoPubManager.onRewardedVideoLoadedEvent += VideoRewardAdReceived;
			MoPubManager.onRewardedVideoFailedEvent += VideoRewardFailed;
			MoPubManager.onRewardedVideoFailedToPlayEvent += VideoRewardPlayFailed;
			MoPubManager.onRewardedVideoExpiredEvent += VideoRewardExpired;
		}
		MoPub.loadInterstitialPluginsForAdUnits(new string[2] { interstitialEntryAdUnitId, interstitialInGameAdUnitId });
		MoPub.loadRewardedVideoPluginsForAdUnits(new string[1] { videoAdUnitId });
		MoPub.initializeRewardedVideo();
		RequestEntryAd();
		RequestIngameAd();
		RequestVideoAd();
		// Registered before NetworkChecker.Init; only a change from unavailable to available
		// triggers a re-request.
		NetworkChecker.RegisterConnectivityChangeHandler(delegate (bool networkAvailable)
		{
			if (!previousNetworkState && networkAvailable)
			{
				RequestInterstitialAgain();
			}
			previousNetworkState = networkAvailable;
		});
		NetworkChecker.Init();
	}

	public static bool ShouldWaitForAd()
	{
		return Device.IsConnected() && AdsEnabled;
	}

	public static bool canPlayInGameInter()
	{
		return canShowIngameAd;
	}

	private void UnlockIngame()
	{
		canShowIngameAd = true;
	}

	/// <summary>
	/// Stored as an int with default 1, so a missing key counts as enabled; the setter saves at
	/// once.
	/// </summary>
	public static bool AdsEnabled
	{
		get
		{
			int enabled = PlayerPrefs.GetInt(ADS_ENABLED_KEY, 1);
			if (enabled == 1) return true;
			return false;
		}
		set
		{
			PlayerPrefs.SetInt(ADS_ENABLED_KEY, value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// True when at least two games have passed since the last in-game show: with lastShownAtCount
	/// 3, a gameCount of 5 gives true, while 4 or 3 gives false; a negative gap gives false.
	/// </summary>
	public static bool CheckCounter()
	{
		if (gameCount == lastShownAtCount) return false;
		if (gameCount - lastShownAtCount >= 2) return true;

		return false;
	}

	/// <summary>
	/// Clears both ready flags whatever unit failed, and retries after 30 seconds by calling the
	/// method by name, so a rename needs the string changed too.
	/// </summary>
	private void InterstitialReceiveFailed(string fail)
	{
		isInterstitialEntryReady = false;
		isInterstitialInGameReady = false;
		Invoke("RequestInterstitialAgain", 30);
		if (failedEvent != null)
		{
			failedEvent();
		}
		failedEvent = null;
	}

	/// <summary>
	/// Only slots that are not ready are requested, and each request sets its Init flag again.
	/// </summary>
	private void RequestInterstitialAgain()
	{
		if (AdsEnabled)
		{
			if (!isInterstitialEntryReady)
			{
				RequestEntryAd();
			}
			if (!isInterstitialInGameReady)
			{
				RequestIngameAd();
			}
		}
	}

	/// <summary>
	/// Readiness is set only for the slot of the unit that loaded, when a request for it was
	/// started; the Init flag is consumed so a later load event does not set it again.
	/// </summary>
	private void InterstitialAdReceived(string adUnitId)
	{
		if (isInterstitialEntryInit && adUnitId == interstitialEntryAdUnitId)
		{
			isInterstitialEntryReady = true;
			isInterstitialEntryInit = false;
		}
		if (isInterstitialInGameInit && adUnitId == interstitialInGameAdUnitId)
		{
			isInterstitialInGameReady = true;
			isInterstitialInGameInit = false;
		}
	}

	/// <summary>
	/// Attached to the shown event, so onAdClose runs when the interstitial is reported shown; a
	/// refill is scheduled 30 seconds later.
	/// </summary>
	private void InterstitialAdClosed(string closed)
	{
		Invoke("RequestInterstitialAgain", 30);
		if (onAdClose != null)
		{
			onAdClose();
		}
		onAdClose = null;
	}

	private void VideoAdReceiveFailed(string failed)
	{
		if (AdsEnabled)
		{
			Invoke("RequestVideoAd", 60);
		}
	}

	private void VideoAdReceived(string received)
	{
	}

	/// <summary>
	/// Requests the next video before running the close handler.
	/// </summary>
	private void VideoInterstitialAdClosed(string closed)
	{
		RequestVideoAd();

		if (onAdClose != null)
		{
			onAdClose();
		}
		onAdClose = null;
	}

	private void RefreshVideoAd()
	{
		if (!MoPub.hasRewardedVideo(videoAdUnitId))
		{
			RequestVideoAd();
		}
	}

	private void VideoAdFinished(string status)
	{
		if (!MoPub.hasRewardedVideo(videoAdUnitId))
		{
			RequestVideoAd();
		}
	}

	private void VideoRewardAdReceived(string status)
	{
	}

	private void VideoRewardFailed(string status)
	{
	}

	private void VideoRewardPlayFailed(string status)
	{
	}

	private void VideoRewardExpired(string status)
	{
	}

	/// <summary>
	/// Picks the entry slot whenever its unit ID is non-null, so the in-game branch runs only when
	/// the entry ID is null. force skips the game counter, and the entry path does not update
	/// lastShownAtCount.
	/// </summary>
	public static void ShowDelayedAd(bool force = false)
	{
		if (!AdsEnabled)
		{
			if (onAdClose != null)
			{
				onAdClose();
				onAdClose = null;
			}
			return;
		}
		if (!CheckCounter() && !force)
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
			return;
		}
		if (interstitialEntryAdUnitId != null)
		{
			instance.ShowInterstitialEntryAd();
		}
		else if (interstitialInGameAdUnitId != null)
		{
			instance.ShowInterstitialInGameAd();
		}
		else
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
		}
	}

	/// <summary>
	/// Passes force to the in-game show, which skips the running-game check but not the 120-second
	/// lock.
	/// </summary>
	public static void ForceShowAd()
	{
		if (!AdsEnabled)
		{
			if (onAdClose != null)
			{
				onAdClose();
				onAdClose = null;
			}
			return;
		}
		if (CheckCounter())
		{
			instance.ShowInterstitialInGameAd(true);
		}
		else {
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
		}
	}

	private void ShowInterstitialEntryAd()
	{
		if (!AdsEnabled)
		{
			if (onAdClose != null)
			{
				onAdClose();
				onAdClose = null;
			}
			return;
		}
		bool deviceStatus = Device.IsConnected();
		if (!deviceStatus)
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
			return;
		}
		// When the slot is not loaded, it returns with onAdClose still set.
		if (!isInterstitialEntryReady) return;

		// No entry ad while a GameController exists; the callback runs at once instead.
		if (GameController.instance != null)
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
			return;
		}
		// Cleared before showing, so the same loaded ad is not shown twice.
		isInterstitialEntryReady = false;
		MoPub.showInterstitialAd(interstitialEntryAdUnitId);
	}

	public static void ForceShowInterstitialAd()
	{
		instance.ShowInterstitialEntryAd();
	}

	public static void ForceShowInGame()
	{
		instance.ShowInterstitialInGameAd();
	}

	private void ShowInterstitialInGameAd(bool force = false)
	{
		if (!AdsEnabled)
		{
			if (onAdClose != null)
			{
				onAdClose();
				onAdClose = null;
			}
			return;
		}
		bool deviceStatus = Device.IsConnected();
		if (!deviceStatus)
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
			return;
		}
		// Returns with onAdClose pending only when the slot is not ready and not locked; when
		// locked, control falls through to the refusal below, which runs the callback.
		if (!isInterstitialInGameReady && canShowIngameAd) return;

		// Can't show ads in game, nor during the two-minute lock
		if ((GameController.instance != null && !force) || !canShowIngameAd)
		{
			if (onAdClose != null)
			{
				onAdClose();
			}
			onAdClose = null;
			return;
		}

		// Recorded so CheckCounter waits two more games.
		lastShownAtCount = gameCount;

		MoPub.showInterstitialAd(interstitialInGameAdUnitId);

		canShowIngameAd = false;
		isInterstitialInGameReady = false;
		// Restores canShowIngameAd after 120 seconds, called by name.
		Invoke("UnlockIngame", 120);
	}

	public static bool IsInterstitialEntryReady()
	{
		return isInterstitialEntryReady;
	}

	public static bool IsInterstitialInGameReady()
	{
		return isInterstitialInGameReady;
	}

	private void RequestEntryAd()
	{
		MoPub.requestInterstitialAd(interstitialEntryAdUnitId, null);
		// The load handler accepts a load only for a unit whose Init flag is set.
		isInterstitialEntryInit = true;
	}

	private void RequestIngameAd()
	{
		MoPub.requestInterstitialAd(interstitialInGameAdUnitId, null);
		isInterstitialInGameInit = true;
	}

	public void RequestVideoAd()
	{
		LoadVideoAd();
	}

	public void RequestVideoAdMediation()
	{
		MoPubMediationSetting mp = new MoPubMediationSetting("AdColony");
		List<MoPubMediationSetting> mediationList = new List<MoPubMediationSetting>();
		mediationList.Add(mp);
		double longi = Input.location.lastData.longitude;
		double lat = Input.location.lastData.latitude;
		// Uses the last reading in Input.location.lastData for the coordinates.
		MoPub.requestRewardedVideo(videoAdUnitId, mediationList, null, longi, lat, "test");
	}

	public static bool isVideoReady()
	{
		return MoPub.hasRewardedVideo(videoAdUnitId);
	}

	public static void ShowVideo(Action<bool> awardForVideo)
	{
		bool deviceStatus = Device.IsConnected();
		if (deviceStatus && MoPub.hasRewardedVideo(videoAdUnitId))
		{
			Action<bool> resultCallback = null;
			// Declared first and assigned next, the shown handler below can refer to itself to
			// unsubscribe. If the video is never reported shown, awardForVideo never runs; offline
			// or with no loaded video it gets false at once. This path leaves the view counters
			// alone.
			resultCallback = delegate (bool result)
			{
				if (awardForVideo != null)
				{
					awardForVideo(result);
				}
			};
			// The video counts as watched once it is reported shown; the handler removes itself.
			Action<string> shown = null;
			shown = delegate (string adUnitId) { MoPubManager.onRewardedVideoShownEvent -= shown; resultCallback(true); };
			MoPubManager.onRewardedVideoShownEvent += shown;
			MoPub.showRewardedVideo(videoAdUnitId);
		}
		else if (awardForVideo != null)
		{
			awardForVideo(false);
		}
	}

	/// <summary>
	/// With shouldCount false it shows without checking or changing the limit. Counted views
	/// increase numberAdsSeen; the third view, for example after counts 1 and 2, starts a
	/// 1230-second cooldown and resets the count to 0.
	/// </summary>
	public static void ShowVideo(bool shouldCount)
	{
		if (!shouldCount)
		{
			MoPub.showRewardedVideo(videoAdUnitId);
			return;
		}
		AllowedToWatchVideo();
		if (canWatchVideoAds)
		{
			MoPub.showRewardedVideo(videoAdUnitId);
			numberAdsSeen++;
			AddLastSeenTime();
			if (numberAdsSeen == 3)
			{
				AddCooldown();
				numberAdsSeen = 0;
			}
			Save();
		}
	}

	private void LoadVideoAd()
	{
		MoPub.requestRewardedVideo(videoAdUnitId, null, null, 99999, 99999, null);
	}

	private void ForceAdColonyRequest()
	{
		LoadVideoAd();
	}

	private static void AddCooldown()
	{
		// 1230 seconds is 20.5 minutes.
		cooldownVideoAds = DateTime.UtcNow.AddSeconds(1230);
		Save();
	}

	private static void AddLastSeenTime()
	{
		lastVideoSeenTime = DateTime.Now;
		// The final value is UtcNow plus 1230 seconds, so the count resets once 1230 seconds pass
		// with no counted view.
		lastVideoSeenTime = DateTime.UtcNow.AddSeconds(1230);
		Save();
	}

	private static void CheckVideoCooldown()
	{
		TimeSpan remaining = cooldownVideoAds - DateTime.UtcNow;
		if (remaining <= TimeSpan.Zero)
		{
			canWatchVideoAds = true;
		}
		else
		{
			canWatchVideoAds = false;
		}
	}

	private static void CheckLastSeenTime()
	{
		TimeSpan remaining = lastVideoSeenTime - DateTime.UtcNow;
		if (remaining <= TimeSpan.Zero)
		{
			numberAdsSeen = 0;
		}
	}

	public static bool AllowedToWatchVideo()
	{
		// Cooldown is checked before the window, and the method returns only the cooldown result.
		CheckVideoCooldown();
		CheckLastSeenTime();
		return canWatchVideoAds;
	}

	private static void Save()
	{
		// Times are saved as ToBinary numbers in text, read back with FromBinary in Load.
		SecurePrefs.SetString("videoCooldown", cooldownVideoAds.ToBinary().ToString());
		SecurePrefs.SetString("videosWatched", numberAdsSeen.ToString());
		SecurePrefs.SetString("lastVideoTime", lastVideoSeenTime.ToBinary().ToString());
	}

	private static void Load()
	{
		// An empty string means no saved value; a stored value that is not a number makes Parse
		// throw.
		if (SecurePrefs.GetString("videoCooldown") != string.Empty)
		{
			long temp = long.Parse(SecurePrefs.GetString("videoCooldown"));
			cooldownVideoAds = DateTime.FromBinary(temp);
		}
		if (SecurePrefs.GetString("videosWatched") != string.Empty)
		{
			int amountofWatches = int.Parse(SecurePrefs.GetString("videosWatched"));
			numberAdsSeen = amountofWatches;
		}
		if (SecurePrefs.GetString("lastVideoTime") != string.Empty)
		{
			long lastTime = long.Parse(SecurePrefs.GetString("lastVideoTime"));
			lastVideoSeenTime = DateTime.FromBinary(lastTime);
		}

	}

	public static bool IsInterstitialReady()
	{
		// True if either slot has a loaded ad.
		return isInterstitialEntryReady || isInterstitialInGameReady;
	}
}
