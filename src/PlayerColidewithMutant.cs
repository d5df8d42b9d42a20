/*
 * Receives trigger enter, stay and exit events but takes no action on them.
 */
using UnityEngine;

public class PlayerColidewithMutant : MonoBehaviour {

	void OnTriggerEnter(Collider other)
	{
		
	}
	void OnTriggerStay(Collider other)
	{
		
	}
	void OnTriggerExit(Collider other)
	{
		
	}
}
