/*
 * Gives the scene's skybox a random start rotation between 0 and 360, and Rotate adds an angle to
 * it.
 */
using UnityEngine;

public class GSSkyboxController : MonoBehaviour {
	
	private Material currentSky;
	private float startRotation;

	void Start() {
		currentSky = RenderSettings.skybox;
		startRotation = Random.Range(0.0f, 360.0f);
		Rotate(0);
	}

	public void Rotate(float angle) {
		currentSky.SetFloat("_Rotation", startRotation + angle);
	}
}
