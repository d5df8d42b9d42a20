/*
 * Immediate-mode GUI panel for driving an Animator's parameters by hand. Buttons set RunSpeed from
 * 0 to 3, fire triggers, or toggle Firing. Two sliders push their values every OnGUI call.
 */
using UnityEngine;

public class BruceAnimTest : MonoBehaviour {

	public Animator controller;
	/// <summary>
	/// Slider positions are kept between OnGUI calls and start at 0, the middle of the -1..1 range.
	/// </summary>
	float sms = 0, td = 0;

	void OnGUI() {
		if (GUILayout.Button("stop", GUILayout.MinHeight(50))) {
			controller.SetInteger("RunSpeed", 0);
		}
		
		if (GUILayout.Button("walk", GUILayout.MinHeight(50))) {
			controller.SetInteger("RunSpeed", 1);
		}
		
		if (GUILayout.Button("run", GUILayout.MinHeight(50))) {
			controller.SetInteger("RunSpeed", 2);
		}
		
		if (GUILayout.Button("sprint", GUILayout.MinHeight(50))) {
			controller.SetInteger("RunSpeed", 3);
		}

		// Changes the slider style on the current skin, so every horizontal slider drawn with this
		// skin gets the 30 pixel height.
		GUI.skin.horizontalSlider.fixedHeight = 30;
		
		sms = GUILayout.HorizontalSlider(sms, -1, 1);
		// Written on every OnGUI pass, not only when the slider moves, so the Animator float
		// always follows the slider.
		controller.SetFloat("SideMoveSpeed", sms);
		
		td = GUILayout.HorizontalSlider(td, -1, 1);
		controller.SetFloat("TargetDirection", td);
		
		if (GUILayout.Button("Switch firing", GUILayout.MinHeight(50))) {
			// Toggles by reading the current bool back from the Animator, so no local copy can
			// drift out of step.
			controller.SetBool("Firing", !controller.GetBool("Firing"));
		}
		
		if (GUILayout.Button("Fire", GUILayout.MinHeight(50))) {
			controller.SetTrigger("BFire");
		}
		
		if (GUILayout.Button("Grenade", GUILayout.MinHeight(50))) {
			controller.SetTrigger("BGrenade");
		}
		
		if (GUILayout.Button("Reload", GUILayout.MinHeight(50))) {
			controller.SetTrigger("Reload");
		}
		
		if (GUILayout.Button("EvadeL", GUILayout.MinHeight(50))) {
			controller.SetTrigger("BEvadeLeft");
		}
		
		if (GUILayout.Button("EvadeR", GUILayout.MinHeight(50))) {
			controller.SetTrigger("BEvadeRight");
		}

		if (GUILayout.Button("Idle action 1", GUILayout.MinHeight(50))) {
			// The selector is set before the trigger, so both values are in place when the
			// Animator next evaluates.
			controller.SetInteger("IdleActionSelect", 0);
			controller.SetTrigger("IdleActionTrigger");
		}

		if (GUILayout.Button("Idle action 2", GUILayout.MinHeight(50))) {
			controller.SetInteger("IdleActionSelect", 1);
			controller.SetTrigger("IdleActionTrigger");
		}

	}
}
