using UnityEngine;

/// <summary>
/// The menu's glitch image effect; MenuControler only holds it.
/// </summary>
public class GlitchEffect : MonoBehaviour
{
}
