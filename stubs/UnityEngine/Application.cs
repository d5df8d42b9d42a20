// Stand-in for the Unity engine (UnityEngine.Application, Debug, Screen, SystemInfo, Handheld,
// QualitySettings, RenderSettings): Debug prints to the console, Quit ends the player loop, the
// rest keeps what is set.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum SystemLanguage { English = 10, Unknown = 42 }

    public static class Application
    {
        public static bool isPlaying => true;
        /// <summary>
        /// Fixed here, unlike Unity, which reports where it runs: never the editor, always mobile,
        /// always Android.
        /// </summary>
        public static bool isEditor => false;
        public static bool isMobilePlatform => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => "1.0";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// The system temp folder here, not Unity's per-application data folder.
        /// </summary>
        public static string persistentDataPath => System.IO.Path.GetTempPath();
        /// <summary>A local network by default; a test may set NotReachable for the offline branches.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit");
            Engine.QuitRequested = true;
        }
        public static void OpenURL(string url) => Console.WriteLine("[Application] OpenURL " + url);
        /// <summary>
        /// Only prints here; Unity saves the screenshot as a file.
        /// </summary>
        public static void CaptureScreenshot(string filename) => Console.WriteLine("[Application] CaptureScreenshot " + filename);
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;
        public static void Log(object message) => Console.WriteLine(message);
        public static void Log(object message, Object context) => Console.WriteLine(message);
        public static void LogFormat(string format, params object[] args) => Console.WriteLine(format, args);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed: " + message); }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 320f;
        public static int sleepTimeout { get; set; }
        public static bool fullScreen { get; set; } = true;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed here whatever the machine, unlike Unity, which reports the device's own sensors,
        /// identifier and memory.
        /// </summary>
        public static bool supportsAccelerometer => false;
        public static bool supportsGyroscope => false;
        public static bool supportsShadows => true;
        public static string deviceUniqueIdentifier => "local-device";
        public static string deviceModel => "stand-in";
        public static int systemMemorySize => 4096;
        public static string operatingSystem => "Android (stand-in)";
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("[Handheld] Vibrate");
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static int pixelLightCount { get; set; } = 1;
        public static float shadowDistance { get; set; } = 40f;
        public static int antiAliasing { get; set; }
        public static int vSyncCount { get; set; }
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        /// <summary>
        /// The second argument is ignored here; in Unity it says whether expensive changes such as
        /// anti-aliasing are applied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Material skybox { get; set; }
        public static Color fogColor { get; set; }
        public static Color ambientLight { get; set; }
    }
}

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
