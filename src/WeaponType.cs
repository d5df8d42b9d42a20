/*
 * Twenty-one weapons are numbered from zero, so END equals twenty-one, while None sits at 999,
 * outside that range.
 */
using UnityEngine;

public enum WeaponType
{
	RadiatorBlaster, Laser, DualLaser, MultiRayLaser,
	ShieldBlaster, Blaster, Mosquito, Anvil, Prawn,
	BladeRing, PipeRhino, TriLaser, Bull, HoriPlateGlory,
	Root, ShieldEdge, PowerEdge, PipeNet, HeavySnail,
	Hornet, Bison,
	END,

	None = 999
}
