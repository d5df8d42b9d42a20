/*
 * Location awareness levels truncated, disabled and normal, numbered zero to two.
 */
using UnityEngine;

public enum MoPubLocationAwareness
{
	TRUNCATED,
	DISABLED,
	NORMAL
}
