/*
 * Four support items come before END at four; Multicoins follows at five, and None is 999.
 */
using UnityEngine;

[System.Serializable]
public enum SupportType
{
	Grenade,
	FastReload,
	Defibrilator,
	Molotov,
	END,
	Multicoins,

	None = 999
}
