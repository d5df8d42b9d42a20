// Stand-in for the Unity engine (UnityEngine.Resources): text files under the game's resource folder
// (src/Resources, copied beside the program) come back as TextAsset; prefabs registered by the start
// come back as themselves; other art and sound come back as blank placeholders named after the path.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Looks up text files under Folder first, then registered prefabs. For a missing asset, Unity
    /// gives null, but this stub builds a blank object of the asked type, named after the path,
    /// using Texture2D for abstract types. It still gives null for text, components and plain
    /// Object.
    /// </summary>
    public static class Resources
    {
        public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly string[] textExtensions = { ".txt", ".json", ".xml", ".bytes", ".csv", ".html", ".htm", ".yaml" };

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type type)
        {
            var file = textExtensions.Select(e => Path.Combine(Folder, path + e)).FirstOrDefault(File.Exists);
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
                return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            var prefab = Engine.Prefab(path);
            if (prefab != null) return type.IsAssignableFrom(typeof(GameObject)) ? prefab : prefab.GetComponent(type);
            if (type == typeof(TextAsset) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)) return null;
            if (type == typeof(GameObject)) return Engine.Asset(Path.GetFileName(path), null);
            if (type.IsAbstract) type = typeof(Texture2D);
            var blank = (Object)Activator.CreateInstance(type, true);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(Folder, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => Path.GetFileNameWithoutExtension(f)).Distinct().OrderBy(n => n)
                .Select(n => Load<T>(path + "/" + n)).Where(x => x != null).ToArray();
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which unloads the asset.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(null, 1);
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var found = Engine.objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToList();
            var array = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) array.SetValue(found[i], i);
            return (Object[])array;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
    }
}
