// Sets up the references a scene file would hold: a scene's root component is given, for each of
// its serialized fields of a game component type left unset, the one object of that type in the
// scene (created under the owner the first time), and so on down; arrays are set by Scenes.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class SceneWiring
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly game = typeof(GSReward).Assembly;
    readonly Dictionary<Type, Component> byType = new Dictionary<Type, Component>();
    readonly HashSet<Type> left = new HashSet<Type>();

    /// <summary>Types that this scene does not hold: fields of these types stay unset.</summary>
    public SceneWiring Without(params Type[] types) { left.UnionWith(types); return this; }

    /// <summary>Makes c the scene's object of its type, then fills its unset references.</summary>
    public T Add<T>(T c) where T : Component
    {
        if (!byType.ContainsKey(c.GetType())) byType[c.GetType()] = c;
        var queue = new Queue<Component>();
        queue.Enqueue(c);
        while (queue.Count > 0)
        {
            var owner = queue.Dequeue();
            for (var t = owner.GetType(); t != null && t.Assembly == game; t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    var ft = f.FieldType;
                    if (f.IsNotSerialized || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!typeof(Component).IsAssignableFrom(ft) || ft.Assembly != game || ft.IsAbstract || left.Contains(ft)) continue;
                    if (f.GetValue(owner) is Component existing && existing) continue;
                    if (!byType.TryGetValue(ft, out var target))
                    {
                        var go = new GameObject(f.Name);
                        go.transform.SetParent(owner.transform, false);
                        target = byType[ft] = go.AddComponent(ft);
                        queue.Enqueue(target);
                    }
                    f.SetValue(owner, target);
                }
        }
        return c;
    }

    /// <summary>Makes each the scene's object of its type first, then fills their unset references.</summary>
    public void Add(params Component[] cs)
    {
        foreach (var c in cs) byType[c.GetType()] = c;
        foreach (var c in cs) Add<Component>(c);
    }

    public T Get<T>() where T : Component => byType.TryGetValue(typeof(T), out var c) ? (T)c : null;
}
