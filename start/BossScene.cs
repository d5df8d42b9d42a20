// The "Boss_Prefab" scene.
using UnityEngine;

public static partial class Scenes
{
    static void BuildBoss()
    {
    }
}
