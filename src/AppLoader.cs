/*
 * Loads the menu scene asynchronously at startup and drives a `_Progress` value on a renderer's
 * material, after running one-time global setup. Start initializes Global and starts the load. A
 * coroutine then holds scene activation, maps load progress onto the first tenth of the bar, and
 * animates the rest over three seconds. Global also wipes prefs while keeping privacy-policy
 * state.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using MIVEFEN.Other.Info;
using EventExtensions;

public class AppLoader : MonoBehaviour 
{
	private const string levelToLoad = "Menu";
	[Tooltip("Renderer for showing loading progress. Must support _Progress shader parameter")]
	public Renderer bgProgressRenderer;

	public PrivacyPolicy privacyPolicy;
	private bool adFinished;

	void Start() 
	{
		DontDestroyOnLoad(this.gameObject);
		Global.Init();

		AsyncOperation ao = SceneManager.LoadSceneAsync(levelToLoad);
		ao.allowSceneActivation = true;
		StartCoroutine(UpdateProgress(ao));
	}

	private IEnumerator UpdateProgress(AsyncOperation job) 
	{
		// Activation is held back here, so the load pauses short of switching scenes until the
		// timed phase below allows it.
		job.allowSceneActivation = false;
		yield return new WaitForSeconds(2);

		float t = 0;
		while (job.progress < 0.8f ) 
		{
			// Load progress is scaled into the first tenth of the bar; progress 0.5 shows 0.05.
			bgProgressRenderer.material.SetFloat("_Progress", job.progress * 0.1f);
			yield return null;
		}

		bool finalizedLoading = false;
		t = 0;
		while (t < 3) 
		{
			// Runs once, at t = 1.5s, when the bar reads 0.1 + 0.9 * 0.5 = 0.55.
			if (!finalizedLoading && t > 1.5f) 
			{
				finalizedLoading = true;
				job.allowSceneActivation = true;
				Destroy(this.gameObject);
			}

			bgProgressRenderer.material.SetFloat("_Progress", 0.1f + 0.9f*(t/3));
			yield return null;
			t += Time.deltaTime;
		} 
		Destroy(this.gameObject);
	}
}

public static class Global 
{
	public const int TARGET_FRAMERATE = 60;
	private static bool initialized = false;
	public static event EventDelegate ResetCompletedEvent;

	public static void SafeClearPrefs() 
	{
		// Privacy-policy state is cached before the wipe and written back after it, so this order
		// must stay.
		PrivacyPolicy.CachePrefsState();
		PlayerPrefs.DeleteAll();
		PrivacyPolicy.ResavePrefsState();
		PlayerPrefs.Save();
	}

	public static void Init() 
	{
		// Repeated calls do nothing once the flag is set.
		if (!initialized) 
		{
			AdManager.CreateInstance();
			
			Notifications.Set();
			ShopNotification.Load();

			Application.targetFrameRate = TARGET_FRAMERATE;
			Options.Load();
			PlayerInfo.Load();
			Stats.Load();
			Achievements.Load();
			Leaderboards.Init();
			DWSettings.Load();
			QualityManager.Load();
			HardwareBackHandler.Init();
			FacebookController.Init();
			DWEnergyManager.Init();
			DWRaterManager.Init();
			initialized = true;

			DWUIUpdater.UpdateCoins();
			DWUIUpdater.UpdateSkulls();
			DWUIUpdater.UpdateBullets();
			UIController.UpdateAll();

		}
	}

	public static void Reset(bool fullReset) 
	{
		// The wipe comes first, so options and quality settings are saved back before data is
		// reset and listeners are notified.
		SafeClearPrefs();
		Options.Save();
		QualityManager.Save();
		PlayerInfo.Reset();
		Stats.Reset();
		Achievements.Reset();
		ConsecutiveLaunchChecker.Reset();
		EventExtensions.EventExtensions.Fire(ResetCompletedEvent);
		GameController.instance.Reset();
	}
}
