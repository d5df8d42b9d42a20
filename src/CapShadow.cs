/*
 * Matches the shadow object and Unity's quality level to the game's graphics setting, at start and
 * again whenever that setting changes.
 */
using UnityEngine;

public class CapShadow : MonoBehaviour {

	public Transform shadow;
	void Start() 
	{
		DWSettings.qualityChangedEvent += Reset;
		Reset ();
	}

	void OnDestroy(){
		DWSettings.qualityChangedEvent -= Reset;
	}

	public void Toggle(bool enable){
		shadow.gameObject.SetActive (enable);
	}

	public void Reset(){
		switch (DWSettings.graphics) {

		case DWSettings.Quality.High:
			// On High quality, this shadow shows only on devices that report no shadow support.
			this.Toggle(!Device.SupportsShadows());
			break;
		case DWSettings.Quality.Medium:
			this.Toggle(true);
			break;
		case DWSettings.Quality.Low:
			this.Toggle(false);
			break;
		}

		QualitySettings.SetQualityLevel ((int)DWSettings.graphics);
		
	}
}
