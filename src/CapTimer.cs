using UnityEngine;

public class CapTimer : MonoBehaviour 
{
	void Awake()
	{
		// Stays disabled until StartTimer, so Update counts nothing beforehand.
		this.enabled = false;
	}

	System.Action CompletionAction;

	float currentTime;
	float targetTime;
	bool on = false;
	public void StartTimer(float time, System.Action action)
	{
		this.CompletionAction = action;
		on = true;
		currentTime = 0;
		targetTime = time;
		enabled = true;
	}

	void Update()
	{
		currentTime += Time.deltaTime;

		// On the first frame past the target it stops, then fires, so the action may start it again.
		if(currentTime > targetTime)
		{
			Finish();
		}
	}

	void Finish()
	{
		this.enabled = false;
		on = false;
		CompletionAction.Invoke();
	}

	public void Cancel()
	{
		CompletionAction = null;
		enabled = false;
		on = false;
	}

	public void Pause()
	{
		this.enabled = false;
	}

	public void Resume()
	{
		// Resume re-enables only a timer that is still running, so a finished or cancelled one
		// stays off.
		this.enabled = on;
	}

}
