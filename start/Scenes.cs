// The build's scenes as the start sets them up: for each, the root objects with the game's components
// that the scene holds and the references those components read (one file per scene).
using UnityEngine;

public static partial class Scenes
{
    public const string Boot = "Boot";

    public static void Register()
    {
        Engine.RegisterScene(Boot, 0, BuildBoot);
        Engine.RegisterScene("Menu", 1, BuildMenu);
        Engine.RegisterScene("Game", 2, BuildGame);
        Engine.RegisterScene("Loader", 3, BuildLoader);
        Engine.RegisterScene("Boss_Prefab", 4, BuildBoss);
    }

    static void BuildBoot()
    {
        var go = new GameObject("AppLoader");
        go.AddComponent<AppLoader>().bgProgressRenderer = go.AddComponent<MeshRenderer>();
    }

    static void BuildLoader()
    {
        var go = new GameObject("Loader");
        var loader = go.AddComponent<DWGameLoader>();
        loader.bgProgressRenderer = go.AddComponent<MeshRenderer>();
        loader.tips = new GameObject("Tips").AddComponent<TextMesh>();
    }
}
