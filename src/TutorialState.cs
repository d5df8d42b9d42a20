/*
 * Tutorial progress states count up from zero, with Uninitialized pinned to minus one.
 */
using UnityEngine;

public enum TutorialState
{
	Uninitialized = -1,
	NeverSeen, InProgress, MenuWalkthrough, Completed, Retaking
}
