/*
 * Enumerates outfits; END equals thirteen, the outfit count, so it can bound loops.
 */
using UnityEngine;

public enum ClothingType
{
	PrimeSoldier,
	SavageScouter,
	StormCommander,
	EternalExplorer,
	MyriadFighter,
	SphericBuster,
	ElysiumGuardian,
	EonSuperior,
	LeviathanSergeant,
	AuroraCaptain,
	MaelstromMajor,
	CytherianHunter,
	SampoGeneral,
	END
}
