/*
 * Base for health indicators. Activate shows the object and restarts a 1.1-second timer, and
 * Update orients the indicator each frame and hides it when the timer runs out. Each health change
 * therefore shows it only briefly.
 */
using UnityEngine;

public abstract class HPIndicator : MonoBehaviour 
{
	protected float activeTimer = visibilityTime;
	protected const float visibilityTime = 1.1f;

	public Transform playerCamera;

	public abstract void SetHP(float hpLevel);
	protected abstract void UpdateAttitude();
	protected abstract void Start();

	protected virtual void Activate() 
	{
		gameObject.SetActive(true);
		activeTimer = visibilityTime;
	}

	protected virtual void Deactivate()
	{
		gameObject.SetActive(false);
	}
	
	public virtual void Update() 
	{
		UpdateAttitude();

		activeTimer -= Time.deltaTime;
		// Once inactive, Update stops running, so only a new Activate brings the indicator back.
		if(activeTimer <0) 
			gameObject.SetActive(false);
	}

}
