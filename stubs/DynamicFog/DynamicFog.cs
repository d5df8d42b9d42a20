// Stand-in for the Dynamic Fog & Mist asset: the fog component, as plain state (enabled).
using UnityEngine;

namespace DynamicFogAndMist
{
    public class DynamicFog : MonoBehaviour { }
}
