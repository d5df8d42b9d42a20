/*
 * Empty marker component; the attribute makes Unity require a Collider on its object.
 */
using UnityEngine;

[RequireComponent (typeof (Collider))]
public class SpawnTrigger : MonoBehaviour {
}
