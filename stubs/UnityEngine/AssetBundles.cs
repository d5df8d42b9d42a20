// Stand-in for the Unity engine's WWW, AssetBundle, AssetBundleManifest and Caching: WWW reads local
// file paths and file:// URLs only (there is no network; any other URL ends with an error string),
// the cache keeps downloaded bytes by URL and version in memory, and a bundle holds its bytes and
// gives blank placeholders for its assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] data;
        public string url { get; }
        public string error { get; }
        public bool isDone => true;
        public float progress => 1f;
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public AssetBundle assetBundle => data == null ? null : new AssetBundle(data);
        public override bool keepWaiting => !isDone;

        public WWW(string url) : this(url, Read(url, out var error)) { this.error = error; }
        WWW(string url, byte[] data) { this.url = url; this.data = data; }

        static byte[] Read(string url, out string error)
        {
            error = null;
            if (url == null || url.Contains("://") && !url.StartsWith("file://")) { error = "Cannot connect to destination host " + url; return null; }
            var path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (File.Exists(path)) return File.ReadAllBytes(path);
            error = "Couldn't open file " + path;
            return null;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            if (Caching.cache.TryGetValue((url, version), out var cached)) return new WWW(url, cached);
            var www = new WWW(url);
            if (www.data != null) Caching.cache[(url, version)] = www.data;
            return www;
        }

        public void Dispose() { }
    }

    public static class Caching
    {
        internal static readonly Dictionary<(string, int), byte[]> cache = new Dictionary<(string, int), byte[]>();
        public static bool ready => true;
        public static long spaceOccupied => cache.Values.Sum(b => (long)b.Length);
        public static long maximumAvailableDiskSpace => 4L << 30;
        public static bool IsVersionCached(string url, int version) => cache.ContainsKey((url, version));
        public static bool CleanCache() { cache.Clear(); return true; }
    }

    public class AssetBundle : Object
    {
        internal readonly byte[] data;
        internal AssetBundle(byte[] data) { this.data = data; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest(new AssetBundle(binary));
        public T LoadAsset<T>(string name) where T : Object
        {
            var asset = (T)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return asset;
        }
        public void Unload(bool unloadAllLoadedObjects) => destroyed = true;
    }

    /// <summary>Done on the next frame, as the engine loads a bundle from memory in the background.</summary>
    public sealed class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; }
        internal AssetBundleCreateRequest(AssetBundle bundle) : base(null, 1) { assetBundle = bundle; Engine.operations.Add(this); }
    }

    public class AssetBundleManifest : Object
    {
        public string[] GetAllAssetBundles() => new string[0];
        public Hash128 GetAssetBundleHash(string assetBundleName) => default;
    }

    public struct Hash128
    {
        uint a, b, c, d;
        public override string ToString() => $"{a:x8}{b:x8}{c:x8}{d:x8}";
    }
}
