/*
 * The trigger callbacks are empty, and only SetBool acts, by clearing PlayerControl's shared
 * endRoad flag.
 */
using UnityEngine;

public class LimitedRun : MonoBehaviour {

	void OnTriggerEnter(Collider other){
	}

	void OnTriggerExit(Collider other){
	}

	void OnTriggerStay(Collider other){
	}
	void SetBool(){
		PlayerControl.instance.endRoad = false;
	}
}
