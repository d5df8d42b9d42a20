/*
 * Any collider leaving this trigger restores GameParams.laneWidth from GameParams._laneWidth.
 */
using UnityEngine;

public class GateTriggerExit : MonoBehaviour {

    void OnTriggerExit()
    {
		GameParams.laneWidth = GameParams._laneWidth;
	}

}
