using System;
using UnityEngine;

/// <summary>
/// Counts a time span down in a TextMesh and hides itself when it runs out.
/// </summary>
public class GenericTimer : MonoBehaviour {
	public TextMesh text;

	DateTime end;

	public void Setup(TimeSpan time) {
		end = DateTime.UtcNow + time;
		gameObject.SetActive(true);
	}

	void Update() {
		TimeSpan left = end - DateTime.UtcNow;
		if (left <= TimeSpan.Zero)
			gameObject.SetActive(false);
		else
			text.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
	}
}
