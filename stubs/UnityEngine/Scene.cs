// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are loaded from the table that
// the start or a test registers with Engine.RegisterScene; loading replaces all objects not kept.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Loads go through Queue, which checks Engine's scene table and adds an AsyncOperation to
    /// Engine.operations. That operation's Tick calls Engine.LoadSceneNow after one frame for
    /// LoadScene and after eight for LoadSceneAsync.
    /// </summary>
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly int handle;
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(int handle, string name, int buildIndex) { this.handle = handle; this.name = name; this.buildIndex = buildIndex; }
        public bool isLoaded => handle == Engine.currentScene.handle || handle == Engine.keptScene.handle;
        public bool IsValid() => handle != 0 || name != null;
        /// <summary>
        /// Gives the bare scene name, unlike Unity, which gives the scene's asset path.
        /// </summary>
        public string path => name;
        public GameObject[] GetRootGameObjects() { int h = handle; return Engine.LiveObjects(true).Where(g => g.sceneHandle == h && g.transform.parent == null).ToArray(); }
        public static bool operator ==(Scene a, Scene b) => a.handle == b.handle;
        public static bool operator !=(Scene a, Scene b) => a.handle != b.handle;
        public override bool Equals(object o) => o is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        internal static void ClearEvents() => sceneLoaded = null;
        internal static void RaiseLoaded(Scene s) => sceneLoaded?.Invoke(s, LoadSceneMode.Single);

        public static Scene GetActiveScene() => Engine.currentScene;
        /// <summary>
        /// The mode is ignored in every overload, so Additive loads go the same way as Single,
        /// unlike Unity, which keeps the scenes already loaded; sceneLoaded likewise always reports
        /// Single.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, true);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Engine.SceneName(sceneBuildIndex), true);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Queue(sceneName, false);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Queue(Engine.SceneName(sceneBuildIndex), false);

        static AsyncOperation Queue(string name, bool immediate)
        {
            if (!Engine.HasScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation(() => Engine.LoadSceneNow(name), immediate ? 1 : 8);
            Engine.operations.Add(op);
            return op;
        }
    }
}

namespace UnityEngine
{
    /// <summary>A load that advances over frames; while allowSceneActivation is false progress stops at 0.9.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly Action complete;
        readonly int frames;
        int ticks;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;

        internal AsyncOperation(Action complete, int frames) { this.complete = complete; this.frames = frames; }

        internal void Tick()
        {
            if (isDone) return;
            ticks++;
            progress = System.Math.Min(0.9f, 0.9f * ticks / frames);
            if (ticks < frames || !allowSceneActivation) return;
            Engine.operations.Remove(this);
            complete?.Invoke();
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}
