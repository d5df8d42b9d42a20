/*
 * Keeps an int masked in memory: the setter adds 71 then XORs 67, and the getter reverses it.
 */
using UnityEngine;

public class CheckHashing : MonoBehaviour {

	const long checkTimes = 10000000;
	int someResult = 0;
	int someVal = 5;

	int SomeVal {
		get {
			return (67 ^ someVal) - 71;
		}

		set {
			someVal = value + 71 ^ 67;
		}
	}

	// Use this for initialization
	void Start () {
		SomeVal = 5;
	}
}
