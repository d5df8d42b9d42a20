/*
 * Works out the screen aspect on first access and caches it, and forwards connectivity and
 * shadow-support queries. Every branch of the refresh sets a real ratio, so the cached value is
 * not computed again.
 */
using UnityEngine;

public static class Device
{
	private static ScreenRatio screenAspect = ScreenRatio.RatioUnset;
	private static float screenAspectRaw = 0f;
	private static float uiRange = 0f;
	public static ScreenRatio ScreenAspect
	{
		get
		{
			if (screenAspect == ScreenRatio.RatioUnset) RefreshAspectRatio();
			return screenAspect;
		}
	}

	public static float ScreenAspectRaw
	{
		get
		{
			if (screenAspect == ScreenRatio.RatioUnset) RefreshAspectRatio();
			return screenAspectRaw;
		}
	}

	public static float UIRange
	{
		get
		{
			if (screenAspect == ScreenRatio.RatioUnset) RefreshAspectRatio();
			return uiRange;
		}
	}

	private static void RefreshAspectRatio()
	{
		// Long side over short side, so orientation does not matter: 1920x1080 gives about 1.78,
		// Ratio169, and uiRange about 0.56; 2048x1536 gives about 1.33, Ratio43. Values below 1.32
		// also fall to Ratio43.
		screenAspectRaw = Screen.width > Screen.height ? ((float)Screen.width) / ((float)Screen.height) : ((float)Screen.height) / ((float)Screen.width);
		uiRange = 1 / screenAspectRaw;

		screenAspect = ScreenRatio.RatioUnset;
		if (screenAspectRaw >= 1.32f && screenAspectRaw <= 1.49f) screenAspect = ScreenRatio.Ratio43;
		else if (screenAspectRaw > 1.49f && screenAspectRaw <= 1.59f) screenAspect = ScreenRatio.Ratio32;
		else if (screenAspectRaw > 1.59f && screenAspectRaw <= 1.74f) screenAspect = ScreenRatio.Ratio1610;
		else if (screenAspectRaw > 1.74f) screenAspect = ScreenRatio.Ratio169;
		else screenAspect = ScreenRatio.Ratio43;
	}

	public static bool IsConnected()
	{
		return NetworkChecker.CheckConnectivity();
	}

	public static bool SupportsShadows()
	{
		return SystemInfo.supportsShadows;
	}
}
