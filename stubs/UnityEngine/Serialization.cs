// Stand-in for the Unity engine's serializer: what a scene or prefab gives a component before Awake
// (empty strings, arrays and lists, [Serializable] objects, placeholders for unset engine references)
// and the field copy that Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Fill gives null serialized fields of a component or nested object the values a scene load
    /// would: empty strings, arrays and lists, and new [Serializable] objects. For engine
    /// references it adds a placeholder, where Unity at runtime leaves unassigned references null.
    /// CopyFields and CloneAsset copy the same fields, swapping references found in the given map.
    /// </summary>
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type type)
        {
            if (cache.TryGetValue(type, out var found)) return found;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized &&
                        (t.Assembly == engine ? t != typeof(Object) && t != typeof(Component) : f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        list.Add(f);
            return cache[type] = list.ToArray();
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !typeof(Object).IsAssignableFrom(t) && t != typeof(string) && !t.IsAbstract && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType;

        static object New(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        public static void Fill(object target, int depth = 0)
        {
            // Nesting stops past depth 7 here, where Unity's serializer goes down to 10 levels.
            if (target.GetType().Assembly == engine || depth > 7) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null) continue;
                var t = f.FieldType;
                object value = null;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = New(t);
                else if (IsSerializableClass(t)) { value = New(t); Fill(value, depth + 1); }
                else if (depth == 0 && target is Component owner) value = Placeholder(t, f.Name);
                if (value != null) f.SetValue(target, value);
            }
        }

        // Engine objects a scene would have referenced; game components, cameras and transforms stay unset.
        static object Placeholder(Type t, string name)
        {
            if (t.Assembly != engine || t.IsAbstract || t == typeof(Transform) || t == typeof(Camera) || t == typeof(RectTransform)) return null;
            if (t == typeof(GameObject)) return new GameObject(name);
            if (typeof(Component).IsAssignableFrom(t)) return new GameObject(name).AddComponent(t);
            if (typeof(Object).IsAssignableFrom(t) && !t.IsSealed || t == typeof(Material) || t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Texture2D) || t == typeof(Font))
            {
                var o = (Object)New(t);
                o.name = name;
                return o;
            }
            return null;
        }

        public static void CopyFields(object from, object to, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object value, Dictionary<object, object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return arr;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Copy(x, map, depth));
                    return list;
            }
            if (depth < 7 && IsSerializableClass(value.GetType()))
            {
                var c = New(value.GetType());
                CopyFields(value, c, map, depth + 1);
                return c;
            }
            return value;
        }

        public static Object CloneAsset(Object original)
        {
            var copy = (Object)New(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
