/*
 * Exposes this object's Camera statically through Get; it stays null until Awake has run.
 */
using UnityEngine;

public class UICam : MonoBehaviour {
	
	private static Camera cam;
	
	void Awake() {
		cam = GetComponent<Camera>();
	}
	
	public static Camera Get() {
		return cam;
	}
}
