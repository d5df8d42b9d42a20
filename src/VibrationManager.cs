using UnityEngine;

public class VibrationManager {
    /// <summary>
    /// The Android vibrator service is fetched once, in the static initializer, and shared by every
    /// call; there is none on other platforms and in the editor.
    /// </summary>
    private static readonly AndroidJavaObject Vibrator = Application.platform != RuntimePlatform.Android ? null : new AndroidJavaClass("com.unity3d.player.UnityPlayer")
                                                      .GetStatic<AndroidJavaObject>("currentActivity")
                                                      .Call<AndroidJavaObject>("getSystemService", "vibrator");
    static VibrationManager() {
        // Referencing Handheld.Vibrate in the editor makes Unity add the vibrate permission to
        // Android builds.
        if (Application.isEditor)
            Handheld.Vibrate();
    }
    public static void Vibrate(long milliseconds) {
        Vibrator?.Call("vibrate", milliseconds);
    }
    public static void Vibrate(long[] pattern, int repeat) => Vibrator?.Call("vibrate", new object[] { pattern, repeat });
}
