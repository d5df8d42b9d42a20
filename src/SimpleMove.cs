/*
 * Bobs the object on the Y axis around the height captured at Start and spins it at a per-second
 * Euler rate, with calls to pause it, snap it back to that height or ease it back there.
 */
using UnityEngine;
using System.Collections;

public class SimpleMove : MonoBehaviour {
	
	public bool bounce;
	public float bounceAmplitude;
	public float bounceSpeed;
	public float bounceInitialTime;
	
	public bool rotate;
	public Vector3 rotationSpeed = Vector3.zero;
	
	/// <summary>
	/// Base height taken once in Start; every bounce frame and every reset measures from it, so a Y
	/// change made elsewhere is overwritten while bouncing.
	/// </summary>
	private float positionY;
	
	private float bounceTimer;
	private bool stopped;
	
	
	void Start()
	{
		bounceTimer = bounceInitialTime;
		positionY = transform.position.y;
	}

	void Update ()
	{
		if(stopped)
		{
			return;
		}
		
		if(bounce)
		{
			Vector3 newPosition = transform.position;
			newPosition.y = positionY;
			
			// The phase grows by bounceSpeed radians per second, so with speed 2 one full bob
			// takes about 3.14 seconds.
			bounceTimer += Time.deltaTime * bounceSpeed;
			newPosition.y += Mathf.Sin(bounceTimer) * bounceAmplitude;
			
			transform.position = newPosition;
		}
		
		if(rotate)
		{
			transform.Rotate(rotationSpeed * Time.deltaTime);
		}
	}
	
	public void Play()
	{
		stopped = false;	
	}
	
	public void Pause()
	{
		stopped = true;	
	}
	
	public void Stop()
	{
		stopped = true;
		
		Vector3 newPosition = transform.position;
		newPosition.y = positionY;
		transform.position = newPosition;
	}
	
	public void LerpToDefault(float time)
	{
		StartCoroutine(CLerpToDefault(time));
	}
	
	IEnumerator CLerpToDefault(float time)
	{
		stopped = true;
		float progress = 0;
		
		do
		{
			progress += Time.deltaTime;
			// The position is re-read each frame, so this fraction compounds toward the base
			// height; Stop at the end snaps it exactly and leaves the object stopped until Play.
			float lerpAmount = progress / time;
			if(lerpAmount > 1)
			{
				lerpAmount = 1;	
			}			
			Vector3 defaultPos = this.transform.position;
			Vector3 currentPos = this.transform.position;
			
			defaultPos.y = positionY;
			Vector3 newPosition = Vector3.Lerp(currentPos, defaultPos, lerpAmount);
			this.transform.position = newPosition;
			
			yield return null;
		}
		while(progress < time );
		
		Stop();
	}
}
