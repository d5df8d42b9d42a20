/*
 * Plays level-up, death and overheat clips through one AudioSource. OnEnable finds or adds the
 * source before Start scales its volume by the effects setting. Each Play method swaps the clip,
 * cutting off any clip still playing.
 */
using UnityEngine;

public class GSRobotSoundManager : MonoBehaviour {

	public AudioClip levelupClip;
	public AudioClip deathClip;
	public AudioClip overheatClip;

	AudioSource effectsSource;

	// Use this for initialization
	void Start() {
		effectsSource.volume *= DWSettings.sfx_volume;
	}

	void OnEnable() {
		effectsSource = this.gameObject.GetComponent<AudioSource>();
		if(effectsSource == null)
			effectsSource = this.gameObject.AddComponent<AudioSource>();
	}

	public void PlayLevelupSound() {
		effectsSource.clip = levelupClip;
		effectsSource.Play();
	}

	public void PlayDeathSound() {
		effectsSource.clip = deathClip;
		effectsSource.Play();
	}

	public void PlayOverheatSound() {
		effectsSource.clip = overheatClip;
		effectsSource.Play();
	}
}
