/*
 * Plays an animation through an integer Animator parameter: pressing A sets it to 1, and a
 * coroutine polls each frame until layer 0's current state hash equals the chosen animation's
 * hash, then sets the parameter back to 0.
 */
using UnityEngine;
using System.Collections;

public class AnimatorKeyboardController : MonoBehaviour {
	
	int currentAnimHash;
	Animator anim;
	int parameterHash = Animator.StringToHash("paramname");
	
	int[] animHashes = new int[] {0,
		Animator.StringToHash("animationName1"),
		Animator.StringToHash("animationName2"),
		Animator.StringToHash("animationName3")
	};
	
	void Awake() {
		anim = GetComponent<Animator>();
	}
	
	void Update() {
		if (Input.GetKeyDown(KeyCode.A)) {
			ChangeAnim(1);
		}
	}
	void ChangeAnim(int i) {
		anim.SetInteger(parameterHash, i);
		currentAnimHash = animHashes[i];
		// Stopping by name before starting leaves only one polling loop running when A is pressed
		// again.
		StopCoroutine("ResetAnimAfterTransition"); 
		StartCoroutine("ResetAnimAfterTransition");
	}
	
	System.Collections.IEnumerator ResetAnimAfterTransition() {
		while(anim.GetCurrentAnimatorStateInfo(0).fullPathHash != currentAnimHash) {
			yield return null;
		}
		anim.SetInteger(parameterHash, 0);
	}
}
