/*
 * Chest tiers Common, Rare and Unique; END equals three, the tier count.
 */
using UnityEngine;

public enum GSTreasureChestType
{
	Common,
	Rare,
	Unique,
	END
}
