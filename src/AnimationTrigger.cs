/*
 * Sets the named Animator trigger each time this object becomes enabled.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour {

	public Animator animator;
	public string triggerName;

	void OnEnable() {
		animator.SetTrigger(triggerName);
	}
}
