using UnityEngine;

public class TutorialFinalPopupView : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		// Any click or tap, anywhere on screen, closes the tutorial and marks it completed.
		if (Input.GetMouseButtonDown(0)) {
			TutorialManager.HidePages();
			TutorialManager.SetCompleted();
		}
	}
}
