/*
 * Lists bullet kinds and packs; END equals seven, while None stands apart at 999.
 */
using UnityEngine;

[System.Serializable]
public enum BulletType
{
	Basic,
	Piercing,
	Explo,
	BasicPack,
	PiercingPack,
	ExploPack,
	Unlimited,
	END,
	None = 999
}
