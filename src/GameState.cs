/*
 * Defines a four-value Direction and a three-value Side, pinned explicitly to zero, one and two.
 */
using UnityEngine;

public enum Direction
{
	Forward, Left, Backward, Right
}

public enum Side
{
	Left = 0, Middle = 1, Right = 2
}
