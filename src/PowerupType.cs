/*
 * Three powerups come first, with END equal to three; the others start at 1000.
 */
using UnityEngine;

[System.Serializable]
public enum PowerupType
{
	Invulnerability,
	Superpower,
	Wealth,
	END,
	massiveFireRate = 1000,
	shield,
	minigun,
	massAttack
}
