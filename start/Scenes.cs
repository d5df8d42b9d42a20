// The build's scenes as the start sets them up: for each, the root objects with the game's components
// that the scene holds and the references those components read. Game classes that are not in the
// build yet are looked up by name and skipped.
using System;
using UnityEngine;

public static class Scenes
{
    public const string Boot = "Boot";

    public static void Register()
    {
        Engine.RegisterScene(Boot, 0, BuildBoot);
        Engine.RegisterScene("Menu", 1, () => { });
        Engine.RegisterScene("Game", 2, () => { });
        Engine.RegisterScene("Loader", 3, () => { });
        Engine.RegisterScene("Boss_Prefab", 4, () => { });
    }

    static void BuildBoot()
    {
        var go = new GameObject("AppLoader");
        var renderer = go.AddComponent<MeshRenderer>();
        var loader = Type.GetType("AppLoader, Game");
        if (loader == null) { Debug.Log("[start] AppLoader is not in the build yet"); return; }
        var c = go.AddComponent(loader);
        loader.GetField("bgProgressRenderer").SetValue(c, renderer);
    }
}
