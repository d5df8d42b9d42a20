/*
 * Plays a sound whenever PlayerControl raises onSupportActivated, choosing the clip by support
 * type. Subscribing in OnEnable and unsubscribing in OnDisable ties listening to the component
 * being enabled, and Start finds or adds the AudioSource and scales its volume.
 */
using UnityEngine;

public class GSSupportsSoundManager : MonoBehaviour {

	public AudioClip rocketClip;
	public AudioClip waveClip;
	public AudioClip medpackClip;

	AudioSource audioSource;



	void OnEnable() {
		PlayerControl.onSupportActivated += PlaySupportSound;
	}

	void OnDisable() {
		PlayerControl.onSupportActivated -= PlaySupportSound;
	}

	// Use this for initialization
	void Start() {
		audioSource = this.gameObject.GetComponent<AudioSource>();
		if(audioSource == null)
			audioSource = this.gameObject.AddComponent<AudioSource>();

		audioSource.volume *= DWSettings.sfx_volume;

	}

	private void PlaySupportSound(SupportType type) {
		switch(type) {
			case SupportType.Grenade:
				audioSource.clip = rocketClip;
				break;
			case SupportType.Molotov:
				audioSource.clip = waveClip;
				break;
			case SupportType.Defibrilator:
				audioSource.clip = medpackClip;
				break;
			// Other types keep the last clip, which Play then repeats.
			default:
				break;
		}
		audioSource.Play();
	}
}
