/*
 * Shows a looping bob-and-fade arrow that SetForDir turns to point in a swipe direction and that
 * Hide hides.
 */
using UnityEngine;

public class TutorialArrow : MonoBehaviour {
	
	public GameObject innerArrow;
	
	/// <summary>
	/// Each 1.5 s loop starts the inner arrow at local y -0.3 and alpha 0.3 and runs back to its
	/// set values, unaffected by time scale.
	/// </summary>
	void Awake() {
		var args = iTween.Hash(
			"y", -0.3f,
			"time", 1.5f,
		    "looptype", iTween.LoopType.loop,
			"islocal", true,
			"ignoretimescale", true
		);
		
		
		var args2 = iTween.Hash(
			"alpha", 0.3,
		    "time", 1.5f,
		    "looptype", iTween.LoopType.loop,
		    "easetype", iTween.EaseType.easeOutCubic,
		    "ignoretimescale", true
		);
		
		iTween.MoveFrom(innerArrow, args);
		iTween.FadeFrom(innerArrow, args2);
	}
	
	public void SetForDir(Direction dir) {
		gameObject.SetActive(true);
		
		// Forward is 0 degrees, Right -90, Left 90 and Backward 180; any other value keeps the
		// current rotation.
		switch(dir) {
		case Direction.Right:
			transform.SetLocalEulerZ(-90f);
			break;
		case Direction.Forward:
			transform.SetLocalEulerZ(0f);
			break;
		case Direction.Left:
			transform.SetLocalEulerZ(90f);
			break;
		case Direction.Backward:
			transform.SetLocalEulerZ(180f);
			break;
		}
	}
	
	public void Hide() {
		gameObject.SetActive(false);
	}
}
