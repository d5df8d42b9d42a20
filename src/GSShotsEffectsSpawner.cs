/*
 * Spawns a weapon's shot effect at the robot's hands. TriggerEffect picks a left, right or
 * both-hands origin by weapon type and looks up the effect prefab by the weapon's enum value. It
 * calls SpawnEffect once per target, or once aimed straight ahead when there are none. Each copy
 * is parented under parentAnchor and destroyed after 4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSShotsEffectsSpawner : MonoBehaviour {

	public Transform leftHandTransform;
	public Transform rightHandTransform;
	public Transform bothHandsTransform;

	/// <summary>
	/// Indexed by (int)WeaponType, so entries must follow the enum's numeric order.
	/// </summary>
	public GameObject[] effects;
	public GameObject parentAnchor;

	public void TriggerEffect(WeaponType weaponType, bool hand, List<Transform> targets) {
		Transform parentTransform;

		switch(weaponType) {
			case WeaponType.RadiatorBlaster:
			case WeaponType.Laser:
			case WeaponType.DualLaser:
			case WeaponType.MultiRayLaser:
			case WeaponType.ShieldBlaster:
			case WeaponType.Blaster:
			case WeaponType.Anvil:
			case WeaponType.Prawn:
			case WeaponType.PipeRhino:
			case WeaponType.Bull:
			case WeaponType.HoriPlateGlory:
			case WeaponType.ShieldEdge:
			case WeaponType.PowerEdge:
			case WeaponType.HeavySnail:
			case WeaponType.Bison:
				// A hand value of true selects the left hand and false the right.
				parentTransform = hand ? leftHandTransform : rightHandTransform;
				break;
			case WeaponType.Mosquito:
			case WeaponType.BladeRing:
			case WeaponType.TriLaser:
			case WeaponType.Root:
			case WeaponType.PipeNet:
			case WeaponType.Hornet:
				parentTransform = bothHandsTransform;
				break;
			default:
				throw new System.ArgumentException("Unsupported weapon type:\t" + weaponType);
		}
		GameObject effect = effects[(int)weaponType];
		if(targets.Count > 0) {
			foreach(Transform t in targets) {
				SpawnEffect(effect, parentTransform, t);
			}
		} else {
			SpawnEffect(effect, parentTransform, null);
		}
	}

	private void SpawnEffect(GameObject effect, Transform source, Transform target) {
		if(target != null) {
			GameObject go = Instantiate(effect, source.position, Quaternion.LookRotation(target.position - source.position), parentAnchor.transform);
			Destroy(go, 4.0f);
		} else {
			// With no target the effect faces along bothHandsTransform.forward, even when it
			// spawns from a single hand.
			GameObject go = Instantiate(effect, source.position, Quaternion.LookRotation(bothHandsTransform.forward), parentAnchor.transform);
			Destroy(go, 4.0f);
		}
	}
}
