using UnityEngine;

/// <summary>
/// Base of the objects that take touches. One live Touchable hands out each frame's Input touches
/// (when it is gone or disabled, the next one to update takes over). The hit test is one
/// Physics.Raycast from the main camera through the touch position: the Touchable on the first
/// collider hit gets the touch, by phase Began → OnTouchDown, Moved → OnTouchDrag, Stationary →
/// OnTouchStay, Ended or Canceled → OnTouchUp; the Touch forms call the no-argument forms.
/// touchDelegate hears every touch with the Touchable hit (null for none), and every release also
/// goes to STouchSCamController.touchUp.
/// </summary>
public class Touchable : MonoBehaviour {
	public delegate void TouchDelegate(Touch t, Touchable touchedObj);
	public static event TouchDelegate touchDelegate;

	static Touchable dispatcher;

	void Update() {
		if (dispatcher != this && dispatcher != null && dispatcher.isActiveAndEnabled)
			return;
		dispatcher = this;
		foreach (Touch t in Input.touches) {
			Touchable touched = null;
			RaycastHit hit;
			if (Physics.Raycast(Camera.main.ScreenPointToRay(t.position), out hit))
				touched = hit.collider.GetComponent<Touchable>();
			if (touched != null)
				touched.Receive(t);
			if (touchDelegate != null)
				touchDelegate(t, touched);
			if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
				STouchSCamController.FireTouchUp(t.fingerId);
		}
	}

	void Receive(Touch t) {
		switch (t.phase) {
			case TouchPhase.Began:
				OnTouchDown(t);
				break;
			case TouchPhase.Moved:
				OnTouchDrag(t);
				break;
			case TouchPhase.Stationary:
				OnTouchStay(t);
				break;
			default:
				OnTouchUp(t);
				break;
		}
	}

	public virtual void OnTouchDown() {
	}

	public virtual void OnTouchDrag() {
	}

	public virtual void OnTouchStay() {
	}

	public virtual void OnTouchUp() {
	}

	public virtual void OnTouchDown(Touch t) {
		OnTouchDown();
	}

	public virtual void OnTouchDrag(Touch t) {
		OnTouchDrag();
	}

	public virtual void OnTouchStay(Touch t) {
		OnTouchStay();
	}

	public virtual void OnTouchUp(Touch t) {
		OnTouchUp();
	}
}
