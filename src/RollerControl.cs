/*
 * Forwards touch down, drag and up to the linked Roller, and ignores all three while the tutorial
 * is in its menu walkthrough state.
 */
using UnityEngine;

public class RollerControl : Touchable {
	
	public Roller roller;
	
	public override void OnTouchDown() {
		if(TutorialManager.currentState != TutorialState.MenuWalkthrough)
			roller.Pressed();
	}
	
	public override void OnTouchDrag() {
		if(TutorialManager.currentState != TutorialState.MenuWalkthrough)
			roller.Dragged();
	}
	
	public override void OnTouchUp() {
		if(TutorialManager.currentState != TutorialState.MenuWalkthrough)
			roller.Released();
	}
}
