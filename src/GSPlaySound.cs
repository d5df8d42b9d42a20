using UnityEngine;

/// <summary>
/// Plays its clip once through the AudioSource beside it, at its own volume and pitch.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class GSPlaySound : MonoBehaviour
{
	public float volume = 1;
	public float pitch = 1;
	public AudioClip soundOnClick;

	public void Play() {
		AudioSource source = GetComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(soundOnClick, volume);
	}
}
