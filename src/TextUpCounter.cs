/*
 * Counts a displayed number from one value to another over a set time; each value is floored,
 * formatted with n0 and followed by suffix. Play enables Update, which interpolates until the time
 * runs out and then calls Stop to show the final value and disable itself.
 */
using UnityEngine;

public class TextUpCounter : MonoBehaviour {

	public TextMesh display;
	public TextMesh alternateDisplay;
	
	public string suffix;
	
	private float valueFrom;
	private float valueTo;
	private float timeToTake;
	
	private float time;
	
	private bool isAlternateDisplay;
	
	void Awake() {
		enabled = false;
	}
	
	public void Play(float valueFrom, float valueTo, float timeToTake) {
		this.valueFrom = valueFrom;
		this.valueTo = valueTo;
		this.timeToTake = timeToTake;
	
		this.time = 0f;
		
		SetText(valueFrom.ToFloorInt().ToString("n0", Helper.numberFormatter) + suffix);
		
		enabled = true;
	}
	
	void Update() {	
		this.time += Time.deltaTime;
		
		// At 0.5 s into a 2 s count from 0 to 100, the text shows 25. A timeToTake of 0 goes
		// straight to Stop on the first Update.
		if(time < timeToTake) {
			SetText(Mathf.Lerp(valueFrom, valueTo, time / timeToTake).ToFloorInt().ToString("n0", Helper.numberFormatter) + suffix);
		} else {
			Stop();
		}
	}
	
	public void Stop() {	
		enabled = false;
		
		SetText(valueTo.ToFloorInt().ToString("n0", Helper.numberFormatter) + suffix);
	}
	
	private void SetText(string text) {
		// Each call writes to the hidden TextMesh, shows it and hides the other one, so the two
		// displays swap on every update.
		if(!isAlternateDisplay) {
			display.gameObject.SetActive(false);
			alternateDisplay.text = text;
			alternateDisplay.gameObject.SetActive(true);
			isAlternateDisplay = true;
		} else {
			alternateDisplay.gameObject.SetActive(false);
			display.text = text;
			display.gameObject.SetActive(true);
			isAlternateDisplay = false;
		}
	}
}
