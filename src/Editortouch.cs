/*
 * Plain value type carrying a finger id, a position and a touch phase.
 */
using UnityEngine;

public struct EditorTouch
{
	public int fingerId;
	public Vector2 position;
	public TouchPhase phase;
}
