/*
 * Play actions: select a mode, start a game, or the default action.
 */
using UnityEngine;

public enum PlayAction
{
	SelectMode,
	StartGame,
	Default
}
