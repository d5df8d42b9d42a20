/*
 * Moves this object's local y (Vertical) or x (Horizontal) with drag momentum inside a clamped
 * range. Pressed enables the component and records the pointer. Dragged adds the normalized
 * pointer change to the speed. Update moves the object, clamps and damps the speed, and disables
 * the component once the speed dies out after release.
 */
using System;
using UnityEngine;

public class Roller : MonoBehaviour {
	
	[Serializable]
	public enum Attitude { 
		Horizontal,
		Vertical,
	}
	
	protected Vector3 currentPos = Vector3.zero; 
	
	protected Transform tf;
	
	protected float ySpeed;
	
	protected float startY;
	
	public float swipeLimit;
	
	public Attitude attitude;
	protected float ySpeedSleepThreshold = 0.005f;
	protected float normalizeVert = 1f;
	
	protected bool isHeld;
	protected float lastMouseY;
    private const float referenceAspect = 1.7777778f;
	
	private bool initialized;
	private float xLimitRescaleFactor;
	private const float UI_CAM_ORTHO_SIZE = 1f;
	
	/// <summary>
	/// Init can run before Awake, and the flag stops it from running a second time and widening
	/// swipeLimit again.
	/// </summary>
	void Awake() {
		if(!initialized) Init();
	}
	
	public virtual void Init() {
		tf = transform;
		// Converts pixels into fractions of the screen axis. In Vertical mode on a screen 1080 px
		// high, a 108 px drag adds 0.1 to the speed.
		normalizeVert = 1f / (attitude == Attitude.Vertical ? Screen.height : Screen.width);
		enabled = false;
		
		float cur = (float)Screen.width / Screen.height;
		// The Horizontal range is widened by twice the gap from the reference aspect. A 2400x1080
		// screen has an aspect of about 2.222, so swipeLimit grows by about 0.889.
		float diff = 2f * Mathf.Abs(Roller.referenceAspect - cur);

		if(attitude == Attitude.Horizontal) {
			swipeLimit += diff;
		}

		initialized = true;
	}
	
	public virtual void Pressed() {
		enabled = true;
		isHeld = true;
		lastMouseY = attitude == Attitude.Vertical ? Input.mousePosition.y : Input.mousePosition.x;
	}
	
	public virtual void Dragged() {
		if(attitude == Attitude.Vertical) {
			ySpeed += (Input.mousePosition.y - lastMouseY) * normalizeVert;
			lastMouseY = Input.mousePosition.y;
		} else {
			ySpeed += (Input.mousePosition.x - lastMouseY) * normalizeVert;
			lastMouseY = Input.mousePosition.x;
		}
	}
	
	public virtual void Released() {
		isHeld = false;
	}
	
	void Update() {
		if(attitude == Attitude.Vertical) {
			currentPos.y += ySpeed;
			if(currentPos.y >= swipeLimit) {
				currentPos.y = swipeLimit;
				ySpeed = 0;
			} else if(currentPos.y <= startY) {
				currentPos.y = startY;
				ySpeed = 0;
			} else {
				// Damping is stronger while held (x0.75 per frame) than while coasting (x0.9).
				// Once the speed drops below the threshold, the component stays enabled only while
				// the finger is still down.
				ySpeed *= isHeld ? 0.75f : 0.9f;
				if(Mathf.Abs(ySpeed) < ySpeedSleepThreshold) {
					ySpeed = 0;
					enabled = isHeld;
				}
			}
		} else {
			// Horizontal mode travels in negative x, between -swipeLimit and startY.
			currentPos.x += ySpeed;
			if(currentPos.x <= -swipeLimit) {
				currentPos.x = -swipeLimit;
				ySpeed = 0;
			} else if(currentPos.x >= startY) {
				currentPos.x = startY;
				ySpeed = 0;
			} else {
				ySpeed *= isHeld ? 0.75f : 0.9f;
				if(Mathf.Abs(ySpeed) < ySpeedSleepThreshold) {
					ySpeed = 0;
					enabled = isHeld;
				}
			}
		}
		
		tf.localPosition = currentPos;
	}
	
	public virtual void SetStartY(float pos) {
		startY = pos;
	}
	
	/// <summary>
	/// This overwrites any widening that Init added to swipeLimit.
	/// </summary>
	public virtual void SetEndY(float limit) {
		swipeLimit = limit;
	}
	
	public virtual void Reset() {
		if(attitude == Attitude.Vertical) {
			currentPos.y = startY;
		} else {
			currentPos.x = startY;
		}
		
		tf.localPosition = currentPos;
		enabled = false;
	}
}
