using UnityEngine;

/// <summary>
/// Marks the middle of a turn segment's junction; ChoseStreat moves it into the town to read the
/// turning point.
/// </summary>
public class MidlePoint : MonoBehaviour {
}
